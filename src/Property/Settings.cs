using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using VDrawI5;
using BELSAZO.DrawLib;

namespace BELSAZO.CAD.Property
{
    /// <summary>
    /// The layer and dimension-style table of the program (Settings.txt). Each LayerEnum and
    /// DimStyleEnum value names one row; initializing a value creates its layer or style from the
    /// row when the drawing lacks it and makes it current.
    /// </summary>
    public class Settings
    {
        private static Settings instance;
        private Dictionary<LayerEnum, string[]> layers = new Dictionary<LayerEnum, string[]>();
        private Dictionary<DimStyleEnum, string[]> dimStyles = new Dictionary<DimStyleEnum, string[]>();

        public static Settings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Settings();
                }
                return instance;
            }
        }

        private Settings()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Settings.txt"))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Split('=');
                    if (line.StartsWith("#") || parts.Length != 2)
                    {
                        continue;
                    }
                    string[] names = parts[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] row = parts[1].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 1; i < names.Length; i++)
                    {
                        if (names[0] == "layer")
                        {
                            layers[(LayerEnum)Enum.Parse(typeof(LayerEnum), names[i])] = row;
                        }
                        else
                        {
                            dimStyles[(DimStyleEnum)Enum.Parse(typeof(DimStyleEnum), names[i])] = row;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes the layer of that value current, adding it with the table's colour and line type
        /// if the drawing has no layer of that name.
        /// </summary>
        public void InitializeLayer(LayerEnum layer, VCadDrawTool drawTool)
        {
            string[] row = layers[layer];
            if (drawTool.VirtualVdraw.ActiveDocument.Layers.FindName(row[0]) == null)
            {
                drawTool.AddLayer(row[0], (short)(VdConstPen)Enum.Parse(typeof(VdConstPen), row[2]), short.Parse(row[1]), 0);
            }
            drawTool.SetActiveLayer2(row[0]);
        }

        /// <summary>
        /// Makes the dimension style of that value current, adding it with the table's text height,
        /// arrow and linear scale factor if the drawing has no style of that name.
        /// </summary>
        public void InitializeDimStyle(DimStyleEnum dimStyle, VCadDrawTool drawTool)
        {
            string[] row = dimStyles[dimStyle];
            vdDocument document = drawTool.VirtualVdraw.ActiveDocument;
            if (document.DimStyles.FindName(row[0]) == null)
            {
                vdDimstyle style = document.DimStyles.Add(row[0]);
                style.TextHeight = double.Parse(row[1], CultureInfo.InvariantCulture);
                style.ArrowName = row[2];
                style.LinearScaleFactor = double.Parse(row[3], CultureInfo.InvariantCulture);
            }
            document.ActiveDimStyle = row[0];
        }
    }
}
