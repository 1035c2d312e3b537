/*
 * Event arguments carrying a cluster ID string, set at construction and writable afterwards.
 */
using System;

namespace FlexRayTDMA.View;

public class FlexRayTDMAEventArgs : EventArgs {
    public FlexRayTDMAEventArgs(string clusterID) {
        ClusterID = clusterID;
    }

    public string ClusterID { get; set; }
}
