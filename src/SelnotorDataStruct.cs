/*
 * Two plain value types of flags and counters with no logic. Being structs, they are copied on
 * assignment and when passed, so setting a property on a copy leaves the original unchanged.
 */
namespace Selnotor
{
    public struct SelnotorDevices
    {
        public bool QGA_enabled { get; set; }
        public bool Quad_enabled { get; set; }
        public bool Optics_enabled { get; set; }
        public bool TOF_enabled { get; set; }

        public bool QGA_active { get; set; }
        public bool Quad_active { get; set; }
        public bool Optics_active { get; set; }
        public bool TOF_active { get; set; }

    }
    public struct SelnotorDeviceInfo
    {
        public bool IsConnected { get; set; }
        public bool SaveRequest { get; set; }
        public bool IsSaving { get; set; }
        public bool IsScanning { get; set; }
        public int SpecCount { get; set; }
        public int SpecNumAve { get; set; }
        public bool ScopeBusy { get; set; }
        public bool HasNewData { get; set; }
        public bool HasNewPara { get; set; }
    }


}
