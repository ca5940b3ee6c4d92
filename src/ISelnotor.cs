using System.ServiceModel;

namespace Selnotor
{
    /// <summary>
    /// The remote-control contract that SelnotorWCF serves; each operation answers with a string.
    /// </summary>
    [ServiceContract]
    public interface ISelnotor
    {
        [OperationContract]
        string GetHostName(string name);

        [OperationContract]
        string Set(int elmId, string value);

        [OperationContract]
        string Get(int elmId);

        [OperationContract]
        string SetQuadScanStartMass(int mass);

        [OperationContract]
        string SetQuadScanEndMass(int mass);
    }
}
