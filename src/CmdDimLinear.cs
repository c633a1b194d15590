/*
 * Creates a linear dimension from three picks: two extension-line points and a line position.
 * After the second pick the dimension entity exists, and DrawDynamicDraft previews it at the
 * mouse, choosing horizontal or vertical through IsHor and writing a whole-number length as its
 * text. The preview and Execute share firstPoint, secondPoint and isHorizontal, so the orientation
 * reached while moving the mouse is the starting state for the final pick. The prompt strings in
 * Execute must match the cases in ConvertPrompt to be shown translated.
 */
using System;

using VDrawI5;
using BELSAZO.DrawLib;

namespace BELSAZO.CAD.Command
{
    //线性标注命令
    internal class CmdDimLinear : AbstractDimension
    {
        //尺寸线起点，尺寸线终点，尺寸线位置
        private double[] firstPoint;
        private double[] secondPoint;
        private double[] linePosition;

        /// <summary>
        /// Stays null until the second point is picked, and DrawDynamicDraft draws nothing while it
        /// is null; Initialize and Execute both clear it.
        /// </summary>
        private vdDimension linearDim;

        //尺寸线是否为水平线
        private bool isHorizontal;


        public CmdDimLinear()
        {
            strID = "XXBZH";

            linearDim = null;
            firstPoint = null;
            secondPoint = null;
            linePosition = null;

            isHorizontal = true;
        }


        protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            if (this.linearDim != null)
            {
                //获得鼠标当前位置
                double[] MousePoint = new double[2]{ e.currentPoint.x, e.currentPoint.y};
                //判断尺寸线是横向还是竖向
                this.isHorizontal = IsHor(this.firstPoint, this.secondPoint, this.isHorizontal, MousePoint);
                //线性角
                double Rotation = 0;
                // Rotation is in radians: 0 for horizontal and PI/2 for vertical.
                if (this.isHorizontal == false)
                {
                    Rotation = Math.PI / 2;
                }


                //给尺寸线位置赋值
                linearDim.LinePosition = MousePoint;
                //给尺寸线线性角赋值
                linearDim.Rotation = Rotation;             

                //给标志字符串赋值
                int iLength = (int)(AntiScale(this.linearDim.DimLength) + 0.005);
                //尺寸线的长度
                linearDim.dimText = iLength.ToString();
                // The text is the unscaled length plus 0.005, truncated to an int, so 1234.996
                // shows 1235 but 1234.4 shows 1234. Update runs after position, rotation and text
                // are set and before the entity is drawn.
                this.linearDim.Update();
                e.render.DrawEntity(linearDim);
            }
        }
        //方法overriden in : CustomDynamicDrawCmd
        /// <summary>
        /// 初始化参数
        /// </summary>
        public override void Initialize()
        {
            // Clears every field, so the next run starts horizontal with no preview.
            linearDim = null;
            firstPoint = null;
            secondPoint = null;
            linePosition = null;
            isHorizontal = true;

            base.Initialize();
        }
        //方法overriden in : CustomDynamicDrawCmd
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <returns>是否执行成功</returns>
        public override bool Execute()
        {
            // Execute clears the same fields itself, so it does not depend on Initialize having
            // run first.
            linearDim = null;

            firstPoint = null;
            secondPoint = null;
            linePosition = null;

            isHorizontal = true;


            axvdpro.Prompt("ExtLine1Point:");

            // Each pick is followed by AfterWaitInput, and a true result or a null point ends the
            // command with false before any entity is added.
            firstPoint = axvdpro.Utility.GetPoint() as double[];
            if (AfterWaitInput()) return false;
            if (firstPoint == null)
            {
                return false;
            }

            axvdpro.Prompt("ExtLine2Point:");

            secondPoint = axvdpro.Utility.GetLine(firstPoint) as double[];
            if (AfterWaitInput()) return false;
            if (secondPoint == null)
            {
                return false;
            }

            // The dimension is created only once both definition points exist, and that is what
            // switches on the preview.
            linearDim = axvdpro.CreateInstance(VdConstObjectType.vdObjectDimension) as vdDimension;
            linearDim.dimType = VdConstDimType.vdDimLinear;

            linearDim.DefPoint1 = firstPoint;
            linearDim.DefPoint2 = secondPoint;
            // firstPoint,secondPoint,isHorizontal 与动态绘制函数共享

            axvdpro.Prompt("LinePosition:");
            linePosition = axvdpro.Utility.GetPoint() as double[];
            if (AfterWaitInput()) return false;
            if (linePosition == null)
            {
                return false;
            }
            //判断尺寸线是横向还是竖向
            isHorizontal = IsHor(firstPoint, secondPoint, isHorizontal, linePosition);
            //线性角
            double Rotation = 0;
            // The last preview value of isHorizontal is passed in as the old orientation, so the
            // final pick continues from the orientation the preview reached.
            if (isHorizontal == false)
            {
                Rotation = Math.PI / 2;
            }

            //给尺寸线位置赋值  
            linearDim.LinePosition = linePosition;
            //给尺寸线线性角赋值
            linearDim.Rotation = Rotation;

            //给标志字符串赋值
            int iLength = (int)(AntiScale(this.linearDim.DimLength) + 0.005);
            //尺寸线的长度
            linearDim.dimText = iLength.ToString();

            // The text uses the same rounding as the preview, so the placed dimension shows the
            // number last seen while moving.
            linearDim.Update();

            // The entity is added to the document only here; during the preview it is only drawn
            // by the render object.
            axvdpro.ActiveDocument.Entities.AddItem(linearDim);
            linearDim.Invalidate();

            return true;
        }

        //方法overided in : Base
        /// <summary>
        /// 转换提示信息
        /// </summary>
        /// <param name="strPrompt">提示信息的旧名称</param>
        /// <returns>转换后的提示信息</returns>
        //转换提示信息
        public override string ConvertPrompt(string strPrompt)
        {
            // An unrecognised prompt returns an empty string.
            string strConvert = string.Empty;

            switch (strPrompt)
            {
                case "ExtLine1Point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.CmdDimParallel.ExtLine1Point}");
                    break;
                case "ExtLine2Point:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.CmdDimParallel.ExtLine2Point}");
                    break;
                case "LinePosition:":
                    strConvert = stringParserService.Parse("${res:CMD.Prompt.CmdDimParallel.LinePosition}");
                    break;

                default:
                    break;
            }

            return strConvert;
        }

        /// <summary>
        /// 重新判断尺寸线是横向的还是竖向的
        /// </summary>
        /// <param name="pt1">尺寸线起点</param>
        /// <param name="pt2">尺寸线终点</param>
        /// <param name="oldIsHor">旧尺寸线的方向</param>
        /// <param name="pt3">给定尺寸线的位置的点</param>
        /// <returns>该尺寸线是横向</returns>
        private bool IsHor(double[] pt1, double[] pt2, bool oldIsHor, double[] pt3)
        {
            // If any point is missing, the old orientation is returned. Otherwise the box spanned
            // by pt1 and pt2 decides: horizontal turns vertical only when the mouse is level with
            // the box but beside it, and vertical turns horizontal only when the mouse is above or
            // below it. Inside the box or off a corner the old value is kept. Example: pt1 (0,0),
            // pt2 (10,5), old horizontal: (15,2) gives vertical, while (5,8) stays horizontal.
            if (pt1 != null && pt2 != null && pt3 != null)
            {
                double minX = Math.Min(pt1[0], pt2[0]);
                double maxX = Math.Max(pt1[0], pt2[0]);
                double minY = Math.Min(pt1[1], pt2[1]);
                double maxY = Math.Max(pt1[1], pt2[1]);
                //如果old是横向
                if (oldIsHor)
                {
                    //如果Mouse点在当前的横向尺寸线之间
                    if (pt3[1] >= minY && pt3[1] <= maxY)
                    {
                        //如果Mouse点不在当前的竖向尺寸线之间
                        if (pt3[0] < minX || pt3[0] > maxX)
                        {
                            //则new就是竖向尺寸线
                            return false;
                        }
                    }
                    //否则就是横向尺寸线
                    return true;
                }
                //如果old是竖向尺寸线          
                //如果Mouse点在当前的竖向尺寸线之间
                if (pt3[0] >= minX && pt3[0] <= maxX)
                {
                    //如果Mouse点不在当前的横向尺寸线之间
                    if (pt3[1] < minY || pt3[1] > maxY)
                    {
                        //则new就是横向尺寸线
                        return true;
                    }
                }
                //否则就是竖向尺寸线
                return false;
            }
            //返回旧的方向
            return oldIsHor;
        }
    }
}
