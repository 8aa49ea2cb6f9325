/*
 * Reply carrying partner info together with the partner's numeric id.
 */
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class GetPartnerInfoResponse : Response
    {
        public PartnerInfo PartnerInfo { get; set; }

        public int PartnerId { get; set; }
    }
}
