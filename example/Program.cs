/*
 * Shows a window filled by the TDMA drawing control and sets it up through its functional
 * interface: offline context, a console print of the cluster ID for each FIBEX menu request, then
 * one set of cycle parameters before the message loop starts.
 */
using System;
using System.Windows.Forms;
using FlexRayTDMA.View;

namespace FlexRayTDMA.Example
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Form form = new Form();
            form.Text = "FlexRay TDMA";
            form.Size = new System.Drawing.Size(620, 280);

            FlexRayTDMAUserControl control = new FlexRayTDMAUserControl();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);

            IFlexRayTDMAStructure structure = control.GetFunctionalAPI();
            structure.Context = RuntimeContext.Offline;
            structure.OnShowFibex += (sender, e) => Console.WriteLine("Show FIBEX: " + e.ClusterID);
            structure.OnShowFibexPreview += (sender, e) => Console.WriteLine("Preview FIBEX: " + e.ClusterID);
            // In order, the third to eighth arguments are static slot count, an unnamed count,
            // minislot count, symbol window, NIT and macro tick, as the test helper's parameter
            // names show.
            structure.SetParams("Cluster_1", 50, 60, 8, 200, 20, 100, 1.0, 5000, 3, 2, 50, 16);

            Application.Run(form);
        }
    }
}
