/*
 * Checks how Settings.Instance sets up layers and dimension styles on the active drawing through
 * the workbench's draw area. InitializeLayer is called with every value in a table and must each
 * time leave the mapped layer current. Calling it again on an existing layer, or calling
 * InitializeDimStyle on an existing style, must keep the changes made since.
 */
using System.Collections.Generic;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Property;
using BELSAZO.DrawLib;
using BELSAZO.DrawLib.ViewControl;
using BELSAZO.MAF.AbstractGUI;

namespace BELSAZO.Tests
{
    public class SettingsTests
    {
        private static VCadDrawTool DrawArea
        {
            // Reaches the draw area of the active window's view. The cast throws when that view's
            // control is not a VDrawControl.
            get { return ((VDrawControl)WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow.ActiveViewContent.Control).DrawArea; }
        }

        [Fact]
        public void EachLayerValueMakesTheLayerTheCommandsFilterOnCurrent()
        {
            // Several enum values map to the same layer name, so one layer is made current many
            // times.
            Dictionary<string, LayerEnum[]> names = new Dictionary<string, LayerEnum[]>();
            names["轴线"] = new LayerEnum[] { LayerEnum.Axis, LayerEnum.axis, LayerEnum.AXUIS, LayerEnum.AXIS1, LayerEnum.Layer_HelpLine };
            names["梁"] = new LayerEnum[] { LayerEnum.BEAM, LayerEnum.Beam, LayerEnum.BeamAxisModelSpace, LayerEnum.BeamBoundLayer };
            names["梁_虚线"] = new LayerEnum[] { LayerEnum.BeamBoundLayer_Fat };
            names["次梁"] = new LayerEnum[] { LayerEnum.MinorBeamBoundLayer };
            names["次梁_虚线"] = new LayerEnum[] { LayerEnum.MinorBeanBoundLayer_Fat };
            names["柱"] = new LayerEnum[] { LayerEnum.柱, LayerEnum.CapPlateColumn };
            names["墙"] = new LayerEnum[] { LayerEnum.WALL };
            names["钢筋线"] = new LayerEnum[] { LayerEnum.BeamRebarLayer, LayerEnum.梁箍筋, LayerEnum.vdHATCH, LayerEnum.Rebar, LayerEnum.Stirrup };
            names["一般尺寸标注"] = new LayerEnum[] { LayerEnum.Dimension, LayerEnum.DimentionLayer };
            names["文字"] = new LayerEnum[] { LayerEnum.文字, LayerEnum.Text };
            Cad.NewDrawing();
            foreach (KeyValuePair<string, LayerEnum[]> name in names)
            {
                foreach (LayerEnum layer in name.Value)
                {
                    // Each call must leave the layer current, whether this call created it or an
                    // earlier value in the table did.
                    Settings.Instance.InitializeLayer(layer, DrawArea);
                    Assert.Equal(name.Key, (string)Cad.VDraw.ActiveDocument.ActiveLayer);
                }
            }
        }

        [Fact]
        public void MissingLayerIsCreatedOnceAndKeepsItsChanges()
        {
            Cad.NewDrawing();
            Settings.Instance.InitializeLayer(LayerEnum.WALL, DrawArea);
            // The colour change and the switch back to layer 0 let the second call show that it
            // neither rebuilds the layer nor leaves it inactive.
            Cad.VDraw.ActiveDocument.Layers.FindName("墙").PenColor.ColorIndex = 3;
            Cad.VDraw.ActiveDocument.ActiveLayer = "0";
            Settings.Instance.InitializeLayer(LayerEnum.WALL, DrawArea);
            int count = 0;
            foreach (vdLayer layer in Cad.VDraw.ActiveDocument.Layers)
            {
                // Counting by name shows that the second call added no duplicate layer.
                count += (string)layer == "墙" ? 1 : 0;
            }
            Assert.Equal(1, count);
            Assert.Equal("墙", (string)Cad.VDraw.ActiveDocument.ActiveLayer);
            Assert.Equal(3, Cad.VDraw.ActiveDocument.Layers.FindName("墙").PenColor.ColorIndex);
        }

        [Fact]
        public void MissingDimStyleIsCreatedFromTheTableAndMadeCurrent()
        {
            Cad.NewDrawing();
            Settings.Instance.InitializeDimStyle(DimStyleEnum.ISD_17, DrawArea);
            Assert.Equal("通用标注", Cad.VDraw.ActiveDocument.ActiveDimStyle);
            vdDimstyle style = Cad.VDraw.ActiveDocument.DimStyles.FindName("通用标注");
            Assert.Equal(3.5, style.TextHeight);
            Assert.Equal("VDDIM_DASH", style.ArrowName);
            // The text height set to 7 must survive the second call, which finds the style already
            // present.
            style.TextHeight = 7;
            Settings.Instance.InitializeDimStyle(DimStyleEnum.ISD_17, DrawArea);
            Assert.Equal(7, Cad.VDraw.ActiveDocument.DimStyles.FindName("通用标注").TextHeight);
        }
    }
}
