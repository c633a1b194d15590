using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// Section of a slab stair: a flight slab between two landing beams.
    /// </summary>
    public class SlabStairDlg : AbstractStairDlg
    {
        public SlabStairDlg(StringParserService stringParserService)
            : base(stringParserService)
        {
            AddRebarBoxes(new string[] { "B12@150", "B10@200", "B10@200", "A8@200", "B10@200", "B10@200" });
            AddOKCancel();
            InitializeLanguage();
        }

        public override void InitializeLanguage()
        {
            SetTexts("SlabTitle");
        }
    }
}
