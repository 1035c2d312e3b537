/*
 * Draws a FlexRay communication cycle as a scaled diagram on a panel. A top bar shows the whole
 * cycle. Below it are bars for the static segment, dynamic segment, symbol window and NIT, each
 * sized by its share of the cycle. Under each bar is a zoomed view of one slot or window with its
 * timing labels. Callers go through IFlexRayTDMAStructure: SetParams turns the raw cluster figures
 * into macrotick sizes and ready-made label strings kept in fields, then invalidates, and OnPaint
 * lays out and draws everything from those fields. The Context setter shows or hides the two
 * context-menu entries, whose clicks raise the show events carrying the stored cluster id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FlexRayTDMA.Properties;

namespace FlexRayTDMA.View
{
    internal class FlexRayTDMAStructure : System.Windows.Forms.Panel, IFlexRayTDMAStructure
    {
        #region Fields

        private static readonly string Space = " ";

        private static readonly Pen blackPen = new Pen(Brushes.Black);
        private static readonly Brush blackBrush = Brushes.Black;
        /// <summary>
        /// Shared by every instance; each constructor sets its alignment to Center, so every label
        /// drawn with it is centred horizontally in its rectangle.
        /// </summary>
        private static readonly StringFormat format = new StringFormat();

        private ToolStripMenuItem fibexView;
        private ToolStripMenuItem fibexPreView;

        private Font usedFont;

        private int offsetTop;
        private int offsetLeft;
        /// <summary>
        /// Negative so the drawing's right edge sits 20 pixels inside the painted rectangle; with
        /// the 550 width set by SetParams the right edge lands at x = 530.
        /// </summary>
        private int offsetRight;
        /// <summary>
        /// Minimum pixel width for a bar whose share of the cycle is non-zero but tiny, so it stays
        /// visible.
        /// </summary>
        private int threshold;

        /// <summary>
        /// Height in pixels of one drawing row; every row below the segment bar is placed at a
        /// multiple of it.
        /// </summary>
        private int heightUnit;
        private int gapSegment;
        private int gapFrame;


        private string clusterID;

        /// <summary>
        /// Segment sizes in macroticks, filled by SetParams; a value of zero or less suppresses
        /// that part of the drawing.
        /// </summary>
        private int staticSegment;
        private int dynamicSegment;
        private int symbolWindow;
        private int NIT;
        /// <summary>
        /// Cycle length in whole macroticks; it is the denominator for every bar's share of the
        /// width.
        /// </summary>
        private int cycleLength;
        
        private string comCycleTxt;
        private string staticSegmentTxt;
        private string dynamicSegmentTxt;

        private string actionPointOffsetTxt;
        private string miniSlotActionPointOffsetTxt;

        private string staticSlotTxt;
        private string dynamicSlotTxt;
        private string symbolWindowTxt;
        private string NITTxt;
        private string offsetCorrectionStartTxt;
        private string slotNTxt;
        private string miniSlot1Txt;
        private string miniSlotNTxt;

        private string payloadLengthStaticTxt;
        private string maxDynamicPayloadLengthTxt;

        /// <summary>
        /// Size of the painting rectangle, set through the explicit interface Width and Height;
        /// these are separate from the panel's own Control.Width and Control.Height, and OnPaint
        /// uses only these.
        /// </summary>
        private int width;
        private int height;

        private RuntimeContext context;

        #endregion

        #region Event
        /// <summary>
        /// Show fibexItem
        /// </summary>
        private event EventHandler<FlexRayTDMAEventArgs> OnShowFibex;

        /// <summary>
        /// Show preview of fibexItem
        /// </summary>
        private event EventHandler<FlexRayTDMAEventArgs> OnShowFibexPreview;

        #endregion

        #region Constructor

        public FlexRayTDMAStructure()
        {
            // Scales the 8.25 point size by 96/DPI so text keeps the pixel size it has at 96 DPI;
            // at 120 DPI the font becomes 6.6 points. The graphics object is only needed to read
            // DpiX and is disposed at once.
            Graphics gs = this.CreateGraphics();
            double fontSize = 8.25 / gs.DpiX * 96.0;
            gs.Dispose();
            this.usedFont = new Font("Microsoft Sans Serif", (float)(fontSize));

            format.Alignment = StringAlignment.Center;

            this.offsetTop = 10;
            this.offsetLeft = 5;

            this.offsetRight = -20;


            this.heightUnit = 20;
            this.gapSegment = 3;
            this.gapFrame = 8;

            this.threshold = 8;


            //context menu
            this.ContextMenuStrip = new ContextMenuStrip();

            // Both menu items are kept in fields so the Context setter can later remove and re-add
            // the same instances.
            this.fibexView = new ToolStripMenuItem();
            this.fibexView.Text = Resources.ShowFIBEX;
            this.fibexView.Click += OnShowFibexSelect;
            this.fibexView.Image = Resources.FibexDocumentImage;
            this.fibexView.ShortcutKeys = Keys.S | Keys.Alt;

          
            this.fibexPreView = new ToolStripMenuItem();
            this.fibexPreView.Text = Resources.ShowPreViewFIBEX;
            this.fibexPreView.Click += OnShowFibexPreviewSelect;
            this.fibexPreView.Image = Resources.FibexSnapShootImage;
            this.fibexPreView.ShortcutKeys = Keys.P | Keys.Alt;

            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[]
                {
                    fibexView,
                    fibexPreView
                });
        }

        #endregion

        #region IFlexRayTDMAStructure

        /// <summary>
        /// Empty; setup is done in the constructor and SetParams.
        /// </summary>
        void IFlexRayTDMAStructure.Init()
        {
        }

        /// <summary>
        /// Stores the macrotick sizes and precomputes every label string, so painting does no
        /// formatting. Segment sizes are slot length times slot count, e.g. 40 MT × 60 static slots
        /// = 2400 MT. The microsecond figures multiply macroticks by macroTick and floor the
        /// result, e.g. 2400 × 1.375 = 3300.
        /// </summary>
        void IFlexRayTDMAStructure.SetParams(string uniqueID, int staticSlotLength, int nrOfStaticSlots, int miniSlotLength, int nrOfMinislots, int symbolWindow, int NIT, double macroTick, int cycle, int actionPointOffset, int miniSlotActionPointOffset, int offsetCorrectionStart, int payloadLength)
        {
            ((IFlexRayTDMAStructure)this).Width = 550;
            ((IFlexRayTDMAStructure)this).Height = 200;

            this.clusterID = uniqueID;
            this.staticSegment = staticSlotLength *nrOfStaticSlots;
            this.dynamicSegment = miniSlotLength * nrOfMinislots;
            this.symbolWindow = symbolWindow;
            this.NIT = NIT;
            // Whole macroticks in one cycle, floored: a cycle of 5000 with macroTick 1.375 gives
            // 3636. A macroTick of zero falls back to dividing by 1, so cycleLength equals cycle.
            this.cycleLength = macroTick != 0 ? (int)Math.Floor(cycle / macroTick) : (int)Math.Floor(cycle / 1.0);

            int staticSegmentInMicroSec = (int)Math.Floor(this.staticSegment * macroTick);
            int dynamicSegmentInMicroSec = (int)Math.Floor(this.dynamicSegment * macroTick);
            this.comCycleTxt = String.Concat(Resources.CommunicationCycleColon,Space, this.cycleLength,
                Resources.MtDivided, cycle, Resources.MicroSec);
            this.staticSegmentTxt = String.Concat(nrOfStaticSlots,Space + Resources.StaticSlotsDivided, staticSegment, 
                Resources.MtDivided, staticSegmentInMicroSec, Resources.MicroSec);

            this.actionPointOffsetTxt = Resources.ActionPointOffsetColon + Space + actionPointOffset +  
                Resources.Mt;
            this.staticSlotTxt = Resources.StaticSlotColon + Space + staticSlotLength + Resources.Mt;

            this.dynamicSegmentTxt = String.Concat(nrOfMinislots,Space + Resources.MinitSlotsDivided, dynamicSegment, 
                Resources.MtDivided, dynamicSegmentInMicroSec,Resources.MicroSec);
            this.miniSlotActionPointOffsetTxt = Resources.ActionPointOffsetColon + Space + miniSlotActionPointOffset + 
                Resources.Mt;
            this.dynamicSlotTxt = Resources.VariableDuration;
            this.symbolWindowTxt = this.symbolWindow + Resources.Mt;

            this.NITTxt = this.NIT + Resources.Mt;
            this.offsetCorrectionStartTxt = Resources.CorrectionStartColon + offsetCorrectionStart + 
                Resources.Mt;

            this.slotNTxt = Resources.StaticSlotColon + Space + nrOfStaticSlots;
            // Minislot numbering continues after the static slots: with 60 static slots and 200
            // minislots the labels read 61 and 260.
            int firstMinislot = nrOfStaticSlots + 1;
            this.miniSlot1Txt = Resources.MiniSlot + Space + firstMinislot;

            int lastMinislot = nrOfStaticSlots + nrOfMinislots;
            this.miniSlotNTxt = Resources.MiniSlot + Space + lastMinislot;

            this.payloadLengthStaticTxt = "= " + payloadLength + Resources.Word;
            this.maxDynamicPayloadLengthTxt = "<=" +Resources.MaxDynPayloadLength;

            // Requests a repaint so the new labels and sizes appear; painting reads only the
            // fields set above.
            this.Invalidate();
        }

        int IFlexRayTDMAStructure.Width
        {
            get
            {
                return width;
            }
            set
            {
                // Invalidates only on a real change, so assigning the same size again causes no
                // extra repaint.
                if (value != width)
                {
                    width = value;
                    Invalidate();
                }
            }
        }

        int IFlexRayTDMAStructure.Height
        {
            get
            {
                return height;
            }
            set
            {
                if (value != height)
                {
                    height = value;
                    Invalidate();
                }
            }
        }

        RuntimeContext IFlexRayTDMAStructure.Context
        {
            get
            {
                return context;
            }
            set
            {
                context = value;

                // Only Offline shows the two FIBEX entries; any other context removes them.
                // Membership is tested on fibexView alone because the constructor and this setter
                // add and remove both items as a pair.
                switch (context)
                {
                    case RuntimeContext.Offline:
                        {
                            if (!this.ContextMenuStrip.Items.Contains(fibexView))
                            {
                                this.ContextMenuStrip.Items.Add(fibexView);
                                this.ContextMenuStrip.Items.Add(fibexPreView);
                            }
                            break;
                        }
                    default:
                        {
                            if (this.ContextMenuStrip.Items.Contains(fibexView))
                            {
                                this.ContextMenuStrip.Items.Remove(fibexView);
                                this.ContextMenuStrip.Items.Remove(fibexPreView);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Forwards subscriptions to the private event, so only the context-menu handlers in this
        /// class raise it.
        /// </summary>
        event EventHandler<FlexRayTDMAEventArgs> IFlexRayTDMAStructure.OnShowFibex
        {
            add
            {
                OnShowFibex += value;
            }

            remove
            {
                OnShowFibex -= value;
            }
        }

        event EventHandler<FlexRayTDMAEventArgs> IFlexRayTDMAStructure.OnShowFibexPreview
        {
            add
            {
                OnShowFibexPreview += value;
            }

            remove
            {
                OnShowFibexPreview -= value;
            }
        }

        #endregion

        #region Paint
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics gs = e.Graphics;

            // Uses the stored width and height, not the client area, so the drawing keeps the size
            // set by SetParams whatever the panel's size.
            Rectangle rc = new Rectangle(0, 0, this.width, this.height);
            this.DrawFlexRayTDMAStructure(gs, rc);
        }

        /// <summary>
        /// Lays out the diagram in rows: the cycle bar at the top, the segment bars one row below,
        /// slot boxes under those, then each part's zoomed frame with its timing intervals.
        /// Horizontal sizes follow two independent schemes: bar widths are proportional to
        /// macrotick shares of the cycle, while frame widths are fixed quarters of the available
        /// width.
        /// </summary>
        private void DrawFlexRayTDMAStructure(Graphics gs, Rectangle rc)
        {
            int top = rc.Top + offsetTop;
            int left = rc.Left + offsetLeft;
            int right = rc.Right + offsetRight;
          

         
            // Counts the parts that get a bar plus a trailing gap; the NIT is not counted, so no
            // gap is reserved after it.
            int count = 0;
            if (this.staticSegment > 0)
                count++;
            if (this.dynamicSegment > 0)
                count++;

            if (this.symbolWindow > 0)
                count++;


            // Width left for the bars after the gaps; with left 5, right 530 and three parts
            // present this is 525 − 9 = 516.
            int estimatedWidth = right - left - (count) * gapSegment;


            double proportion;



            // Share of the cycle taken by the static segment; when cycleLength is 0 the raw
            // macrotick count is used as the proportion instead. Example: 2400 / 3636 ≈ 0.660,
            // times 516 and floored gives 340 pixels.
            proportion = this.cycleLength != 0 ? this.staticSegment/(cycleLength*1.0) : this.staticSegment;

            int staticSegmentWidth = (this.staticSegment > 0) ? (int)(Math.Floor(proportion * estimatedWidth)) : 0;
            // A part that exists but rounds to fewer than 8 pixels is widened to the threshold;
            // zero stays zero.
            staticSegmentWidth = (0 < staticSegmentWidth && staticSegmentWidth < threshold) ? this.threshold : staticSegmentWidth;


            proportion = this.cycleLength != 0 ? this.dynamicSegment /(cycleLength*1.0) : this.dynamicSegment;
            int dynamicSegmentWidth = this.dynamicSegment > 0 ? (int)(Math.Floor(proportion * estimatedWidth)) : 0;
            dynamicSegmentWidth = (0 < dynamicSegmentWidth && dynamicSegmentWidth < threshold) ?
                this.threshold : dynamicSegmentWidth;


            proportion = this.cycleLength != 0 ? this.symbolWindow/(cycleLength*1.0) : this.symbolWindow;
            int symbolWindowWidth = (this.symbolWindow > 0) ? (int)(Math.Floor(proportion * estimatedWidth)) : 0;
            symbolWindowWidth = (0 < symbolWindowWidth && symbolWindowWidth < threshold) ? this.threshold : symbolWindowWidth;

            proportion = this.cycleLength != 0 ? this.NIT/(cycleLength*1.0) : this.NIT;
            // Unlike the other bars, the NIT width is raised to the threshold even when NIT is 0,
            // so the cycle bar's total always includes at least 8 pixels for it.
            int NITWidth = (this.NIT == 0) ? 0 : (int)(proportion * estimatedWidth);
            NITWidth = (NITWidth < threshold) ? threshold : NITWidth;

            // The cycle bar spans exactly the bars plus their gaps, so it ends where the last bar
            // ends rather than at the right edge.
            int wholeWidth = staticSegmentWidth + dynamicSegmentWidth + symbolWindowWidth + NITWidth +(count)*gapSegment;
            Rectangle rcCycle = new Rectangle(left, top, wholeWidth, this.heightUnit);
            DrawCycle(gs, rcCycle);


            int topSegment = top + this.heightUnit;
            // Frame widths are counted in quarters of the width: 1.5 for the static frame, 1.5 for
            // the dynamic, 0.5 each for symbol window and NIT, four quarters in all. A missing
            // part's share goes to the remaining frames so the row still fills the width: a
            // missing NIT or symbol window gives 0.25 to each slot frame, and a missing dynamic
            // segment gives its 1.5 to the static frame.
            double leftFrameSlack = 1.5;
            double rightFrameSlack = 1.5;
            double windowSlack = 0.5;
            double NITSlack = 0.5;
            if (NIT <= 0)
            {
                leftFrameSlack = leftFrameSlack + 0.25;
                rightFrameSlack = rightFrameSlack + 0.25;
            }
            if (symbolWindow <= 0)
            {
                leftFrameSlack = leftFrameSlack + 0.25;
                rightFrameSlack = rightFrameSlack + 0.25;
            }

            if (dynamicSegment <= 0)
            {
                leftFrameSlack = leftFrameSlack + 1.5;
            }
            // With left 5 and right 530 this is 525 / 4 = 131 pixels per quarter.
            int leftRightSlack = ((right - left) / 4);
            int segmentLeft = left;
            int framePosition = left;
            if (staticSegment > 0)
            {
                // The gap is taken out of the frame so the next frame starts at the quarter
                // boundary: 1.5 × 131 = 196, minus 8 gives a 188-pixel frame, and framePosition
                // moves to 5 + 196 = 201.
                int frameWidth = (int)(leftFrameSlack * leftRightSlack) - gapFrame;
                this.DrawStaticSegment(gs, segmentLeft, topSegment, staticSegmentWidth, framePosition, frameWidth);
                // Bars and frames advance on separate cursors, so a bar's position does not depend
                // on the frame widths.
                segmentLeft = segmentLeft + staticSegmentWidth + this.gapSegment;
                framePosition = framePosition + frameWidth + gapFrame;
            }

            if (dynamicSegment > 0)
            {
                int frameWidth = (int)(rightFrameSlack * leftRightSlack) - gapFrame;
                this.DrawDynamicSegment(gs, segmentLeft, topSegment, dynamicSegmentWidth,framePosition, frameWidth );
                segmentLeft = segmentLeft + dynamicSegmentWidth + this.gapSegment;
                framePosition = framePosition + frameWidth + gapFrame;
            }

            if (this.symbolWindow > 0)
            {
                int frameWidth = (int)(windowSlack * leftRightSlack) - gapFrame;
                this.DrawSymbolWindow(gs, segmentLeft, topSegment, symbolWindowWidth, framePosition,frameWidth );
                segmentLeft = segmentLeft + symbolWindowWidth + this.gapSegment;
                framePosition = framePosition + frameWidth + gapFrame;
            }

            if (this.NIT > 0)
            {
                // The NIT frame keeps its whole half quarter with no gap and is anchored to the
                // right edge: 0.5 × 131 = 65, placed at 530 − 65 = 465, close to the 462 the
                // symbol-window frame leaves.
                int frameWidth = (int)(NITSlack * leftRightSlack);
                this.DrawNIT(gs, segmentLeft, topSegment, NITWidth, right - frameWidth, frameWidth );
                
            }
        }

         /// <summary>
         /// Passing rc.Right as the limit means the label is drawn only when it fits inside the
         /// bar; see DrawInterval.
         /// </summary>
         private void DrawCycle(Graphics gs, Rectangle rc)
        {
            DrawInterval(gs, blackBrush, blackPen, usedFont, rc, rc.Right, comCycleTxt);
        }

        /// <summary>
        /// Draws the static bar, three slot boxes beneath it, and one enlarged slot with header,
        /// payload and trailer, followed by the action point offset and slot length intervals.
        /// </summary>
        private void DrawStaticSegment(Graphics gs, int left, int top, int segmentWidth, int leftFrame, int frameWidth )
        {
            Rectangle rcSegment;

            // With a 340-pixel bar, factor is 85: first box 0–85, middle 85–255, last 255–340.
            // When the width is not a multiple of 4 the middle box is wider by the remainder, and
            // the last box, drawn after it, covers that overlap and ends that many pixels short of
            // the bar.
            int factor = segmentWidth / 4;

            rcSegment = new Rectangle(left, top, segmentWidth, this.heightUnit);
            DrawInterval(gs, blackBrush, blackPen, usedFont, rcSegment, rcSegment.Right, this.staticSegmentTxt);

            rcSegment = new Rectangle(left, top + heightUnit, factor, 2 * heightUnit);
            gs.FillRectangle(Brushes.Orange, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            // Shifts the text 5 pixels down so the single centred line sits lower in the 40-pixel
            // box.
            rcSegment.Offset(0, 5);
            gs.DrawString(Resources.StaticSlot +" 1", usedFont, Brushes.Black, rcSegment, format);

            rcSegment = new Rectangle(left + factor, top + heightUnit, segmentWidth - 2 * factor, 2 * heightUnit);
            gs.FillRectangle(Brushes.Orange, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            rcSegment.Offset(0, 5);
            gs.DrawString(Resources.StaticSlot + " n" , usedFont, Brushes.Black, rcSegment, format);

            rcSegment = new Rectangle(left + 3 * factor, top + heightUnit, factor, 2 * heightUnit);
            gs.FillRectangle(Brushes.Orange, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            rcSegment.Offset(0, 5);
            // The last box shows the real slot count from SetParams, while the first and middle
            // boxes use fixed labels.
            gs.DrawString(slotNTxt, usedFont, Brushes.Black, rcSegment, format);

            // Passes the bottom corners of the middle box and the top corners of the frame below;
            // for the static segment left equals leftFrame, since the caller starts both cursors
            // at the same x.
            Helper.DrawZoom(gs, blackBrush, blackPen, left + factor, top + 3 * heightUnit, left + 3 * factor,
                top + 3 * heightUnit, left, top + 5 * heightUnit, left + frameWidth, top + 5 * heightUnit);

            // Header and trailer boxes are one heightUnit wide each and the payload box fills the
            // space between them, so frameWidth must exceed 2 × heightUnit for the payload box to
            // have positive width.
            rcSegment = new Rectangle(leftFrame, top + 5 * heightUnit, heightUnit, 2 * heightUnit);
            gs.FillRectangle(Brushes.Orange, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            rcSegment = new Rectangle(leftFrame + heightUnit, top + 5 * heightUnit, frameWidth - 2 * heightUnit, 2 * heightUnit);
            gs.FillRectangle(Brushes.LightGray, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            rcSegment.Offset(0, 5);
            gs.DrawString(Resources.Payload, usedFont, Brushes.Black, rcSegment, format);
            // Second text line, 20 pixels below the first.
            rcSegment.Offset(0, 20);
            gs.DrawString(this.payloadLengthStaticTxt, usedFont, Brushes.Black, rcSegment, format);
            rcSegment = new Rectangle(leftFrame + frameWidth - heightUnit, top + 5 * heightUnit, heightUnit, 2 * heightUnit);
            gs.FillRectangle(Brushes.Orange, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);


            // The action point offset interval is a fixed heightUnit wide whatever the offset's
            // value; the frame's right edge is the limit, so the label goes to the right of the
            // short interval when it fits before that edge.
            rcSegment = new Rectangle(leftFrame, top + 7 * heightUnit + 5, heightUnit, heightUnit);
            DrawInterval(gs, blackBrush, blackPen, usedFont, rcSegment, leftFrame + frameWidth, actionPointOffsetTxt);

            // Bottom row spans the whole frame and labels the slot length.
            rcSegment = new Rectangle(leftFrame, top + 8 * heightUnit + 10, frameWidth, heightUnit);
            DrawInterval(gs, blackBrush, blackPen, usedFont, rcSegment, leftFrame + frameWidth, staticSlotTxt);
        }

         /// <summary>
         /// Same layout as the static segment, in green, except the zoom lines start at leftFrame,
         /// the middle box is labelled as n minislots, the payload line shows the maximum dynamic
         /// payload, and the length interval shows a variable duration instead of a number.
         /// </summary>
         private void DrawDynamicSegment(Graphics gs, int left, int top, int segmentWidth, int leftFrame, int frameWidth )
        {
            Rectangle rcSegment;

            int factor = segmentWidth / 4;
            rcSegment = new Rectangle(left, top, segmentWidth, this.heightUnit);
            DrawInterval(gs, blackBrush, blackPen, usedFont, rcSegment, rcSegment.Right, this.dynamicSegmentTxt);


            rcSegment = new Rectangle(left, top + heightUnit, factor, 2 * heightUnit);
            gs.FillRectangle(Brushes.Green, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            rcSegment.Offset(0, 5);
            gs.DrawString(miniSlot1Txt, usedFont, Brushes.Black, rcSegment, format);

            rcSegment = new Rectangle(left + factor, top + heightUnit, segmentWidth - 2 * factor, 2 * heightUnit);
            gs.FillRectangle(Brushes.Green, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            rcSegment.Offset(0, 5);
            gs.DrawString("n * " + Resources.Minislots, usedFont, Brushes.Black, rcSegment, format);

            rcSegment = new Rectangle(left + 3 * factor, top + heightUnit, factor, 2 * heightUnit);
            gs.FillRectangle(Brushes.Green, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            rcSegment.Offset(0, 5);
            gs.DrawString(miniSlotNTxt, usedFont, Brushes.Black, rcSegment, format);

            Helper.DrawZoom(gs, blackBrush, blackPen, left + factor, top + 3 * heightUnit, left + 3 * factor,
                top + 3 * heightUnit, leftFrame, top + 5 * heightUnit, leftFrame + frameWidth, top + 5 * heightUnit);


            rcSegment = new Rectangle(leftFrame, top + 5 * heightUnit, heightUnit, 2 * heightUnit);
            gs.FillRectangle(Brushes.Green, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            rcSegment = new Rectangle(leftFrame + heightUnit, top + 5 * heightUnit, frameWidth - 2 * heightUnit, 2 * heightUnit);
            gs.FillRectangle(Brushes.LightGray, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            rcSegment.Offset(0, 5);
            gs.DrawString(Resources.Payload, usedFont, Brushes.Black, rcSegment, format);
            rcSegment.Offset(0, 20);
            gs.DrawString(this.maxDynamicPayloadLengthTxt, usedFont, Brushes.Black, rcSegment, format);
            rcSegment = new Rectangle(leftFrame + frameWidth - heightUnit, top + 5 * heightUnit, heightUnit, 2 * heightUnit);
            gs.FillRectangle(Brushes.Green, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);

            rcSegment = new Rectangle(leftFrame, top + 7 * heightUnit + 5, heightUnit, heightUnit);
            DrawInterval(gs, blackBrush, blackPen, usedFont, rcSegment, leftFrame + frameWidth, this.miniSlotActionPointOffsetTxt);

            rcSegment = new Rectangle(leftFrame, top + 8 * heightUnit + 10, frameWidth, heightUnit);
            DrawInterval(gs, blackBrush, blackPen, usedFont, rcSegment, leftFrame + frameWidth, dynamicSlotTxt);
        }

         /// <summary>
         /// Draws one yellow box directly in the slot row, with no segment bar above it. It zooms
         /// the whole window, not a middle part, into a frame holding a media test symbol box and a
         /// trailing yellow box one heightUnit wide; there is no action point row.
         /// </summary>
         private void DrawSymbolWindow(Graphics gs, int left, int top, int windowWidth, int leftFrame, int frameWidth )
        {
            Rectangle rcSegment;
            
            rcSegment = new Rectangle(left, top + heightUnit, windowWidth, 2 * heightUnit);
            gs.FillRectangle(Brushes.Yellow, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            gs.DrawString(Resources.SymbolWindow, usedFont, Brushes.Black, rcSegment, format);


            Helper.DrawZoom(gs, blackBrush, blackPen, left, top + 3 * heightUnit, left + windowWidth, top + 3 * heightUnit,
                leftFrame, top + 5 * heightUnit, leftFrame + frameWidth, top + 5 * heightUnit);


            rcSegment = new Rectangle(leftFrame, top + 5 * heightUnit, frameWidth - heightUnit, 2 * heightUnit);
            gs.FillRectangle(Brushes.LightGray, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            gs.DrawString(Resources.MediaTestSymbol, usedFont, Brushes.Black, rcSegment, format);
            rcSegment = new Rectangle(leftFrame + frameWidth - heightUnit, top + 5 * heightUnit, heightUnit, 2 * heightUnit);
            gs.FillRectangle(Brushes.Yellow, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            
            rcSegment = new Rectangle(leftFrame, top + 8 * heightUnit + 10, frameWidth, heightUnit);
            DrawInterval(gs, blackBrush, blackPen, usedFont, rcSegment, leftFrame + frameWidth, symbolWindowTxt);
        }

         /// <summary>
         /// Draws one box in the slot row and zooms all of it, as the symbol window does. The frame
         /// is split into equal halves for channel idle and offset correction, and the offset
         /// correction start marker sits on the boundary between them, one row below the frame.
         /// </summary>
         private void DrawNIT(Graphics gs, int left, int top, int windowWidth, int leftFrame, int frameWidth )
        { 
            Rectangle rcSegment;
            
            rcSegment = new Rectangle(left, top + heightUnit, windowWidth, 2 * heightUnit);
            gs.FillRectangle(Brushes.White, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            gs.DrawString("NIT", usedFont, Brushes.Black, rcSegment, format);
            
            Helper.DrawZoom(gs, blackBrush, blackPen, left, top + 3 * heightUnit, left + windowWidth, top + 3 * heightUnit,
                leftFrame, top + 5 * heightUnit, leftFrame + frameWidth, top + 5 * heightUnit);
            
            rcSegment = new Rectangle(leftFrame, top + 5 * heightUnit, frameWidth / 2, 2 * heightUnit);
            gs.FillRectangle(Brushes.White, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            gs.DrawString(Resources.ChannelIdle, usedFont, Brushes.Black, rcSegment, format);
            rcSegment = new Rectangle(leftFrame + frameWidth / 2, top + 5 * heightUnit, frameWidth / 2, 2 * heightUnit);
            gs.FillRectangle(Brushes.LightBlue, rcSegment);
            gs.DrawRectangle(blackPen, rcSegment);
            gs.DrawString(Resources.OffsetCorrection, usedFont, Brushes.Black, rcSegment, format);

            this.DrawOffsetCorrectionStart(gs, leftFrame + frameWidth / 2, top + 7 * heightUnit + 5);

            rcSegment = new Rectangle(leftFrame, top + 8 * heightUnit + 10, frameWidth, heightUnit);
            DrawInterval(gs, blackBrush, blackPen, usedFont, rcSegment, leftFrame + frameWidth, NITTxt);
        }

        /// <summary>
        /// Draws a vertical tick at x = right, a horizontal line running left as wide as the label,
        /// and an arrow at its right end, then writes the label above that line so the text ends at
        /// the tick. The local width shadows the field of the same name.
        /// </summary>
        private void DrawOffsetCorrectionStart(Graphics gs, int right, int top)
        {
            int width = (int)( Math.Ceiling(gs.MeasureString(offsetCorrectionStartTxt, this.usedFont).Width));

            gs.DrawLine(blackPen, right, top, right, top + 20);
            gs.DrawLine(blackPen,right - width, top+15, right,top+15);
            Helper.DrawArrowRight(gs, blackBrush, right - 4, top + 15);

            gs.DrawString(offsetCorrectionStartTxt, this.usedFont, Brushes.Black, right - width, top);
        }

         private static void DrawInterval(Graphics gs, Brush brush, Pen pen, Font font, Rectangle rc, int max, String txt)
        {
            gs.DrawLine(pen, rc.Left, rc.Top, rc.Left, rc.Top + 20);
            gs.DrawLine(pen, rc.Right, rc.Top, rc.Right, rc.Top + 20);
            gs.DrawLine(pen, rc.Left, rc.Top + 15, rc.Right, rc.Top + 15);

            Helper.DrawArrowLeft(gs, brush, rc.Left + 5, rc.Top + 15);
            Helper.DrawArrowRight(gs, brush, rc.Right - 4, rc.Top + 15);

            int width = (int)(Math.Ceiling(gs.MeasureString(txt, font).Width));
            // A box no wider than the text gets its label to its right, provided the label ends
            // before max. When max is rc.Right, as for the cycle and segment bars, this test never
            // passes, so a too narrow bar gets no label.
            if (rc.Width <= width && rc.Right + width < max)
            {
                gs.DrawString(txt, font, Brushes.Black,
                    new Rectangle(rc.Right, rc.Top + 5, width, 15));
                return;
            }

            // A box wider than the text gets its label centred: a 200-pixel box and 60-pixel text
            // give an indent of 70. If neither test passes the label is left out.
            if (rc.Width > width && rc.Left + width < max)
            {
                int left = (rc.Width - width) / 2;
                gs.DrawString(txt, font, Brushes.Black,
                    new Rectangle(rc.Left + left, rc.Top, width, 15));
            }
        }
        #endregion

        #region context menu
        /// <summary>
        /// Raises the event with the cluster id stored by SetParams; with no subscribers the click
        /// does nothing, and before SetParams the id is null.
        /// </summary>
        private void OnShowFibexSelect(object sender, EventArgs e)
        {
            if (OnShowFibex != null)
            {
                this.OnShowFibex(this, new FlexRayTDMAEventArgs(this.clusterID));
            }
        }

        private void OnShowFibexPreviewSelect(object sender, EventArgs e)
        {
            if (OnShowFibexPreview != null)
            {
                this.OnShowFibexPreview(this, new FlexRayTDMAEventArgs(this.clusterID));
            }
        }
        #endregion
    }
}
