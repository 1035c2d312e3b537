/*
 * Tests the TDMA control only through its functional interface, by rendering it to a bitmap and
 * finding the pixel columns that hold each segment's color, and by clicking its context menu
 * items. xUnit builds a new class instance for each test, so the field initializer gives every
 * test a fresh control. The parameter helper keeps defaults so that each test changes just the
 * values it examines.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FlexRayTDMA.View;
using Xunit;

namespace FlexRayTDMA.Tests
{
    public class FlexRayTDMAUserControlTests
    {
        #region Helpers

        private readonly IFlexRayTDMAStructure structure = new FlexRayTDMAUserControl().GetFunctionalAPI();

        /// <summary>
        /// The tests rely on the interface object also being a Control; if it were not, this cast
        /// would throw.
        /// </summary>
        private Control Panel => (Control)this.structure;

        private void SetParams(int nrOfStaticSlots = 60, int nrOfMinislots = 200, int symbolWindow = 20, int NIT = 100, double macroTick = 1.0)
        {
            this.structure.SetParams("Cluster_1", 50, nrOfStaticSlots, 8, nrOfMinislots, symbolWindow, NIT, macroTick, 5000, 3, 2, 50, 16);
        }

        private Bitmap Draw()
        {
            Bitmap bitmap = new Bitmap(this.Panel.Width, this.Panel.Height);
            this.Panel.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            return bitmap;
        }

        /// <summary>
        /// Returns each x that holds at least one pixel of exactly this color, so an empty array
        /// means the color is absent. ARGB values are compared because Color equality also compares
        /// named and unnamed state, which GetPixel results would fail.
        /// </summary>
        private static int[] Columns(Bitmap bitmap, Color color)
        {
            return Enumerable.Range(0, bitmap.Width)
                .Where(x => Enumerable.Range(0, bitmap.Height).Any(y => bitmap.GetPixel(x, y).ToArgb() == color.ToArgb()))
                .ToArray();
        }

        private string[] MenuItems()
        {
            return this.Panel.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
        }

        /// <summary>
        /// Both handlers write to the same local variable, so the return value tells which event
        /// fired, or is null if none did. Single throws unless exactly one item has this text.
        /// </summary>
        private string Click(string text)
        {
            string clusterID = null;
            this.structure.OnShowFibex += (sender, e) => clusterID = "Show " + e.ClusterID;
            this.structure.OnShowFibexPreview += (sender, e) => clusterID = "Preview " + e.ClusterID;
            this.Panel.ContextMenuStrip.Items.Cast<ToolStripMenuItem>().Single(item => item.Text == text).PerformClick();
            return clusterID;
        }

        #endregion

        #region Jobs

        [Fact]
        public void SetParamsDrawsEverySegment()
        {
            this.SetParams();
            Bitmap bitmap = this.Draw();

            foreach (Color color in new[] { Color.Orange, Color.Green, Color.Yellow, Color.White, Color.LightBlue, Color.LightGray })
            {
                Assert.NotEmpty(Columns(bitmap, color));
            }
        }

        [Fact]
        public void ShowFibexRaisesTheClusterID()
        {
            this.SetParams();

            Assert.Equal("Show Cluster_1", this.Click("Show FIBEX"));
        }

        [Fact]
        public void PreviewFibexRaisesTheClusterID()
        {
            this.SetParams();

            Assert.Equal("Preview Cluster_1", this.Click("Preview FIBEX"));
        }

        [Fact]
        public void OnlyTheOfflineContextOffersTheMenu()
        {
            this.structure.Context = RuntimeContext.Offline;
            Assert.Equal(new[] { "Show FIBEX", "Preview FIBEX" }, this.MenuItems());

            // Empty items, not just hidden ones, show that the menu is cleared in this context;
            // switching back must then rebuild both entries.
            this.structure.Context = RuntimeContext.DaVinciNetworkDesigner;
            Assert.Empty(this.MenuItems());

            this.structure.Context = RuntimeContext.Offline;
            Assert.Equal(new[] { "Show FIBEX", "Preview FIBEX" }, this.MenuItems());
        }

        [Fact]
        public void WidthSetsTheDrawingArea()
        {
            this.SetParams();
            // The largest green column marks the right edge of that segment at the default width.
            int wide = Columns(this.Draw(), Color.Green).Max();

            this.structure.Width = 300;

            // Integer arithmetic: if wide were 600, the new edge must lie below 400.
            Assert.True(Columns(this.Draw(), Color.Green).Max() < wide * 2 / 3);
        }

        #endregion

        #region Rules

        /// <summary>
        /// Each row sets one length to zero and expects that segment's color to be missing from the
        /// drawing.
        /// </summary>
        [Theory]
        [InlineData(0, 200, 20, 100, "Orange")]
        [InlineData(60, 0, 20, 100, "Green")]
        [InlineData(60, 200, 0, 100, "Yellow")]
        [InlineData(60, 200, 20, 0, "LightBlue")]
        public void APartOfLengthZeroIsLeftOut(int nrOfStaticSlots, int nrOfMinislots, int symbolWindow, int NIT, string color)
        {
            this.SetParams(nrOfStaticSlots, nrOfMinislots, symbolWindow, NIT);

            Assert.Empty(Columns(this.Draw(), Color.FromName(color)));
        }

        [Fact]
        public void MacroTickZeroCountsAsOneMicrosecond()
        {
            this.SetParams();
            int[] expected = Columns(this.Draw(), Color.Orange);

            this.SetParams(macroTick: 0);

            // The exact column sets must match, so a zero macro tick must place the orange segment
            // just as a value of 1.0 does.
            Assert.Equal(expected, Columns(this.Draw(), Color.Orange));
        }

        #endregion
    }
}
