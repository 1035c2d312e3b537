/*
 * Static GDI+ helpers that fill small arrowheads and draw a two-branch connector. DrawZoom draws
 * two four-point polylines, one from (x1,y1) to (x3,y3) and one from (x2,y2) to (x4,y4). Each ends
 * in a DrawArrowDown call placed so that the arrow's tip lands on the end point.
 */
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace FlexRayTDMA.View
{
	internal static class Helper
	{
        public static void DrawZoom(Graphics gs, Brush brush, Pen pen, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
        {
            Point[] p = new Point[4];
            // r is the straight drop below each start point, and r2 is the vertical run above each
            // end point. For example, x1=0, y1=0, x3=50, y3=40 gives the points (0,0), (0,5),
            // (50,30), (50,40).
            int r = 5;
            int r2 = 10;
            p[0] = new Point(x1, y1);
            p[1] = new Point(x1, y1 + r);
            p[2] = new Point(x3, y3 - r2);
            p[3] = new Point(x3, y3);
            gs.DrawLines(pen, p);
            // The arrow's tip is at top+5, so passing y3-5 puts the tip exactly on y3.
            Helper.DrawArrowDown(gs, brush, x3, y3 - 5);
            p[0] = new Point(x2, y2);
            p[1] = new Point(x2, y2 + r);
            p[2] = new Point(x4, y4 - r2);
            p[3] = new Point(x4, y4);
            gs.DrawLines(pen, p);
            Helper.DrawArrowDown(gs, brush, x4, y4 - 5);
        }

        public static void DrawArrowRight(Graphics gs, Brush brush, int left, int top)
		{
			Point[] p = new Point[5];
			p[0] = new Point(left, top);
			// The base runs from top-4 to top+4 at x=left, and the tip is 4 px to the right.
			p[1] = new Point(left, top - 4);
			p[2] = new Point(left + 4, top);
			p[3] = new Point(left, top + 4);
			p[4] = new Point(left, top);
			gs.FillPolygon(brush, p);
		}
		
		public static void DrawArrowLeft(Graphics gs, Brush brush, int right, int top)
		{
			Point[] p = new Point[5];
			p[0] = new Point(right, top);
			p[1] = new Point(right, top - 4);
			p[2] = new Point(right - 4, top);
			p[3] = new Point(right, top + 4);
			p[4] = new Point(right, top);
			gs.FillPolygon(brush, p);
		}
		
		public static void DrawArrowDown(Graphics gs, Brush brush, int mid, int top)
		{
			Point[] p = new Point[5];
			p[0] = new Point(mid, top);
			p[1] = new Point(mid + 4, top);
			// The tip is 5 px below top, and the base spans mid-4 to mid+4.
			p[2] = new Point(mid, top + 5);
			p[3] = new Point(mid - 4, top);
			p[4] = new Point(mid, top);
			gs.FillPolygon(brush, p);
		}
	}
}
