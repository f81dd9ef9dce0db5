using System.Collections.Generic;
using Network.Request;

/// <summary>
/// Lists investigation reports with the same rules as the transmissions: unread and total counts, a
/// highlight while the panel is closed, and each read acknowledged to the server.
/// </summary>
public class InvestigationToolHandler : AvalonTransmissionHandler
{
    public void AddInvestigation(List<NetworkManager.InvestigationTool> data)
    {
        for (int a = 0; a < data.Count; a++)
        {
            Unlock unlock = new Unlock();
            unlock.id = data[a].id;
            unlock.description = data[a].description;
            unlock.long_description = data[a].long_description;
            unlock.table = "investigation_tool";

            transmissionList.Add(unlock);
        }
    }
}
