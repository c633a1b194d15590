/*
 * Draws a sheet reference symbol: a leader line that ends in a circle, with up to four text
 * labels, on a dedicated symbol layer. Three Condition delegates parse sizes the user types into
 * static settings in Common. ComputeLargeReferenceCircle reads those settings to place the circle
 * and texts, and only hands the entities back in a list. PreExecute saves the active layer and
 * switches to the symbol layer, creating it if needed, and Initialize switches back, so the two
 * bracket one drawing session.
 */
using VDrawI5;
using AxVDrawLib5;
using System.Collections;
using System.Windows.Forms;
using BELSAZO.CAD;
using System.Xml.Serialization;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// 抽象的图纸标记命令
	/// </summary>
	public class AbstractUsedSymbolCmd:CustomDynamicDrawCmd
	{
		
		/// <summary>
		/// Each Condition wraps one setter below and yields false when the text is not a number; on
		/// success the value lands in a static Common field read by every command that uses it.
		/// </summary>
		protected AbstractDrawCmd.Condition conditionTextHeight;
		protected AbstractDrawCmd.Condition conditionSmallRadius;
		protected AbstractDrawCmd.Condition conditionLargeRadius;
		
		/// <summary>
		/// The layer that was active before PreExecute switched to the symbol layer; Initialize
		/// restores it.
		/// </summary>
		private string strOldCurLayer;

		public AbstractUsedSymbolCmd()
		{
			strOldCurLayer=string.Empty;

			conditionTextHeight=new AbstractDrawCmd.Condition(SetTextHeight);
			conditionSmallRadius=new AbstractDrawCmd.Condition(SetSmallRadius);
			conditionLargeRadius=new AbstractDrawCmd.Condition(SetLargeRadius);
		}

		/// <summary>
		/// Any exception from double.Parse, such as null or non-numeric text, is swallowed and
		/// reported as false, and the previous height stays in place.
		/// </summary>
		protected bool SetTextHeight(string strIn)
		{
			try
			{								
				Common.dUsedSymbolTextHeight=double.Parse(strIn);
				
				return true;

			}
			catch
			{
				return false;
			}
		}

		protected bool SetSmallRadius(string strIn)
		{
			try
			{								
				Common.dUsedSymbolSmall=double.Parse(strIn);
				
				return true;

			}
			catch
			{
				return false;
			}
		}

		protected bool SetLargeRadius(string strIn)
		{
			try
			{								
				Common.dUsedSymbolLarge=double.Parse(strIn);

				return true;

			}
			catch
			{
				return false;
			}

		}
		
		/// <summary>
		/// 计算大图纸标记的相关几何信息
		/// </summary>
		/// <param name="strIndex">图号</param>
		/// <param name="strDYTH">底图文件名</param>
		protected bool ComputeLargeReferenceCircle(
			object p1,
			object p2,
			string strIndex,
			string strDYTH,
			string strUpText,
			string strDownText,
			ref ArrayList listGragh)
		{
			// The list is cleared and refilled on every call, and the method always returns true;
			// the entities are created here but not added to the document.
			if(listGragh==null)
				listGragh=new ArrayList();

			listGragh.Clear();

			double dAngle=axvdpro.Utility.geomAngle(p1,p2);

			double dDist=axvdpro.Utility.geomDistance(p1,p2);

			//当距离小于4*dUsedSymbolLarge时用距离和角度重算p2

			if(dDist<(Common.dUsedSymbolLarge*4))
			{
				// A leader shorter than four large radii is stretched along the same angle to
				// exactly 4R so the circle and texts fit; e.g. with R=5 and p2 ten units from p1,
				// p2 moves to twenty units.
				p2=axvdpro.Utility.geomPolar(p1,dAngle,(Common.dUsedSymbolLarge*4));
				dDist=Common.dUsedSymbolLarge*4;
			}

			// The circle centre sits R back from p2, so the circle passes through p2, and
			// text_center sits 2R back, on the circle's edge nearest p1; with R=5 and p2 at (20,0)
			// from the origin these are (15,0) and (10,0).
			double[] dist_center=(double[])axvdpro.Utility.geomPolar(p1,dAngle,(dDist-Common.dUsedSymbolLarge));

			double[] text_center=(double[])axvdpro.Utility.geomPolar(p1,dAngle,(dDist-Common.dUsedSymbolLarge*2));

			//序号文字的插入点
			// All text points step 0.1 text height further along the leader, and the index and
			// base-sheet texts share one point. Top versus baseline justification splits them.
			double[] indexinsert=(double[])axvdpro.Utility.geomPolar(text_center,dAngle,0.1*Common.dUsedSymbolTextHeight);

			//文字的插入点
			double[] textinsert=(double[])axvdpro.Utility.geomPolar(dist_center,dAngle,0.1*Common.dUsedSymbolTextHeight);

			//底图图号插入点
			double[] dytuinsert=(double[])axvdpro.Utility.geomPolar(text_center,dAngle,0.1*Common.dUsedSymbolTextHeight);

			//图纸插入点
			double[] dyinsert=(double[])axvdpro.Utility.geomPolar(dist_center,dAngle,0.1*Common.dUsedSymbolTextHeight);


			//画圆
			vdLine line=(vdLine)axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeLine);
			// The leader runs through the whole circle up to p2, using the adjusted end point.
			line.StartPoint=p1;
			line.EndPoint=p2;
			listGragh.Add(line);

			// A circle-type instance is created and cast as a circle.
			vdCircle circle=( vdCircle )axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeCircle );
			circle.CenterPoint=dist_center;
			circle.Radius=Common.dUsedSymbolLarge;
			listGragh.Add(circle);

			//写索引
			if(strIndex!=string.Empty)
			{
				// An empty label produces no text; the index and base-sheet texts are centred at
				// the circle's near edge, and the two description lines start left-justified from
				// the circle centre, all rotated to the leader angle.
				vdText textIndex=(vdText)axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeText);
				textIndex.HorJustify=VdConstHorJust.VdhjMid;
				textIndex.VerJustify=VdConstVerJust.VdvjTop;
				textIndex.Height=Common.dUsedSymbolTextHeight;
				textIndex.TextString=strIndex;
				textIndex.InsertionPoint=indexinsert;
				textIndex.Rotation=dAngle;
				listGragh.Add(textIndex);

			}
			//写底图图号
			if(strDYTH!=string.Empty)
			{
				vdText textDYTH=(vdText)axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeText);
				textDYTH.HorJustify=VdConstHorJust.VdhjMid;
				textDYTH.VerJustify=VdConstVerJust.VdvjBaseline;
				textDYTH.Height=Common.dUsedSymbolTextHeight;
				textDYTH.TextString=strDYTH;
				textDYTH.InsertionPoint=dytuinsert;
				textDYTH.Rotation=dAngle;
				listGragh.Add(textDYTH);

			}
			//写图纸说明
			if(strUpText!=string.Empty)
			{
				vdText textup=(vdText)axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeText);
				textup.HorJustify=VdConstHorJust.VdhjLeft;
				textup.VerJustify=VdConstVerJust.VdvjTop;
				textup.Height=Common.dUsedSymbolTextHeight;
				textup.TextString=strUpText;
				textup.InsertionPoint=textinsert;
				textup.Rotation=dAngle;
				listGragh.Add(textup);

			}
			//第二行说明
			if(strDownText!=string.Empty)
			{
				vdText textdown=(vdText)axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeText);
				textdown.HorJustify=VdConstHorJust.VdhjLeft;
				textdown.VerJustify=VdConstVerJust.VdvjBaseline;
				textdown.Height=Common.dUsedSymbolTextHeight;
				textdown.TextString=strDownText;
				textdown.InsertionPoint=dyinsert;
				textdown.Rotation=dAngle;
				listGragh.Add(textdown);

			}

			return true;
		}
        public override bool PreExecute()
        {
            if (!base.PreExecute())
                return false;
            // The layer name comes from a resource string, and the layer is created only when
            // missing; if base.PreExecute fails, neither the layer nor the saved name changes.
            strOldCurLayer = axvdpro.ActiveDocument.ActiveLayer;
            if (axvdpro.ActiveDocument.Layers.FindName(stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.LayerName}")) == null)
            {
                axvdpro.ActiveDocument.Layers.Add(stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.LayerName}"));
            }
            axvdpro.ActiveDocument.ActiveLayer = stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.LayerName}");
            return true;
        }

        public override void Initialize()
        {
            // The saved layer is restored before base.Initialize runs, so the document returns to
            // the layer the user had.
            axvdpro.ActiveDocument.ActiveLayer = strOldCurLayer;
            base.Initialize();
        }
	}
}
