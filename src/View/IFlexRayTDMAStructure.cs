/*
 * Contract for a sizable view that is set up through Init and SetParams with slot, minislot,
 * symbol-window and timing values. It exposes a RuntimeContext and two events carrying
 * FlexRayTDMAEventArgs.
 */
using System;

namespace FlexRayTDMA.View
{
    public interface IFlexRayTDMAStructure
    {
        int Height { get; set; }
        int Width { get; set; }
        RuntimeContext Context { get; set; }
        event EventHandler<FlexRayTDMAEventArgs> OnShowFibex;
        event EventHandler<FlexRayTDMAEventArgs> OnShowFibexPreview;
        void Init();
        void SetParams(string uniqueID, int staticSlotLength, int nrOfStaticSlots, int miniSlotLength, int nrOfMinislots, int symbolWindow, int NIT, double macroTick, int cycle, int actionPointOffset, int miniSlotActionPointOffset, int offsetCorrectionStart, int payloadLength);
    }

    public enum RuntimeContext
    {
        FIBEXExplorer,
        DaVinciNetworkDesigner,
        Offline
    }
}
