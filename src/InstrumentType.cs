namespace Selnotor
{
    /// <summary>
    /// The instrument that wrote an .msd file; stored as an Int32 in the file header.
    /// QuadScan writes Quad and frmScanTOF writes NIcRIO: they are the same values as Q and TOF_MT.
    /// </summary>
    public enum InstrumentType : int
    {
        None,
        OldMFC,
        Q,
        QGA,
        TOF_M,
        TOF_MT,
        TOF_T,
        Quad = Q,
        NIcRIO = TOF_MT
    }
}
