/*
 * Supplies a base for column commands that select circles and polylines on one layer and then
 * change them. PreExecute sets the selection filter. Initialize clears the highlight of the
 * previous selection set and empties it. operateColumn applies one named change to a figure. While
 * a selection is active, typed input goes to the selection handler. CmdInfillColumn uses the
 * previous selection set, or runs a new selection if that set is empty, and fills each figure in
 * it.
 */
namespace BELSAZO.CAD.Command
{
    using VDrawI5;

    internal class AbstractColumnSelect : AbstractParameterDesignCmd
    {
        public string oType;

        public AbstractColumnSelect()
            : base()
        { }

        public override void InputDispose(string strIn)
        {
            if (AbstractDrawCmd.bSelect)
            {
                SelectParameterDispose(strIn);
                return;
            }

            axvdpro.PostCommandString(strIn);
        }

        public override void Initialize()
        {
            // Each figure is unhighlighted and redrawn before the set is emptied. If the set were
            // emptied first, the figures would stay drawn as highlighted.
            vdSelection v1 = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            foreach (vdFigure v in v1)
            {
                v.HighLight = VdConstHighLight.vdcNoHighLight;
                v.Invalidate();
            }
            v1.RemoveAll();

            base.Initialize();
        }

        public override bool PreExecute()
        {
            if (!base.PreExecute())
            {
                return false;
            }
            // Only circles and polylines on the layer named in slcLayers pass the filter.
            // operateColumn depends on this when it casts every non-polyline to vdCircle.
            string[] slcEntities = new string[] { "VDCIRCLE", "VDPOLYLINE" };
            string[] slcLayers = new string[] { "柱" };

            this.filterSelection = axvdpro.ActiveDocument.Selections.CreateFilter(slcEntities, slcLayers);
            return true;
        }

        /// <summary>
        /// operateType must match one of four exact strings; any other value leaves the figure
        /// unchanged.
        /// </summary>
        protected void operateColumn(vdFigure figure, string operateType)
        {
            // Switches between dotted and solid lines: a dotted figure becomes solid, and any
            // other pen style becomes dotted.
            if (operateType == "falseOrTrue")
            {
                if (figure.PenStyle == VdConstPen.vdpsDot)
                {
                    figure.PenStyle = VdConstPen.vdpsSolid;
                }
                else { figure.PenStyle = VdConstPen.vdpsDot; }
                figure.Invalidate();

            }
            else if (operateType == "delete")
            {
                axvdpro.CommandAction.CmdErase(figure);
            }
            else if (operateType == "infill")
            {
                // A figure that is not a polyline is treated as a circle, because the selection
                // filter admits only these two types.
                if (figure is vdPolyline)
                {
                    ((vdPolyline)figure).FillMode = VdConstFill.vdcPolyLineFill;
                }
                else
                {
                    ((vdCircle)figure).FillMode = VdConstFill.vdcCircleFill;
                }
                figure.Invalidate();
            }
            else if (operateType == "hollow")
            {
                if (figure is vdPolyline)
                {
                    ((vdPolyline)figure).FillMode = VdConstFill.vdcNoFill;
                }
                else
                {
                    ((vdCircle)figure).FillMode = VdConstFill.vdcNoFill;
                }
                figure.Invalidate();
            }

        }

        /// <summary>
        /// Maps the drawing control's English selection prompts to localized resource strings. Any
        /// other prompt text gets the default prompt.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strTemp = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.Column.Select Column}");
                    break;
                case "Window select:":
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                default:
                    strTemp = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strTemp;
        }
    }

    /// <summary>
    /// Fills each selected column by calling operateColumn with the "infill" operation.
    /// </summary>
    internal class CmdInfillColumn : AbstractColumnSelect
    {
        public CmdInfillColumn()
            : base()
        {
            this.strID = "ZHTSH";
            this.oType = "infill";

        }

        public override bool Execute()
        {
            // The previous selection set lets columns that are already selected be filled without
            // a new pick.
            vdSelection v1 = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (v1.Count == 0)
            {
                // An empty set starts a new selection; if that selection fails, the command ends.
                // The loops below still use the v1 object obtained before Select ran.
                if (!Select()) return false;
            }
            // The highlight is removed from all figures first. operateColumn redraws each figure
            // after changing its fill.
            foreach (vdFigure v in v1)
            {
                v.HighLight = VdConstHighLight.vdcNoHighLight;
            }
            foreach (vdFigure fg in v1)
            {
                base.operateColumn(fg, this.oType);
            }
            return true;
        }



    }
}
