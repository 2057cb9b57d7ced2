/*
 * Lists the licensable features as a plain enum, each member carrying a Description attribute with
 * its display text. No member has an explicit value, so the compiler numbers them from zero in
 * declaration order: UniversalPlantViewer is 0 and PrimaveraAdapter is 40.
 */
namespace Common.Licensing.Objects
{
    using System.ComponentModel;

    /// <summary>
    /// Because each value follows position, inserting or reordering members renumbers every later
    /// member, while appending at the end keeps existing values. default(Feature) is
    /// UniversalPlantViewer.
    /// </summary>
    public enum Feature
    {
        [Description("Universal Plant Viewer")] UniversalPlantViewer,
        [Description("UniversalPlantViewer Small")] UniversalPlantViewer_Small,
        [Description("UniversalPlantViewer Medium")] UniversalPlantViewer_Medium,
        [Description("UniversalPlantViewer Large")] UniversalPlantViewer_Large,

        /// <summary>
        /// Worked value: UPV_Sketching is 4, coming after the four UniversalPlantViewer members
        /// numbered 0 to 3.
        /// </summary>
        [Description("UPV Sketching")] UPV_Sketching,
        [Description("UPV IntelliPid Sketching")] UPV_IntelliPid_Sketching,
        /// <summary>
        /// The description spells Centralised and the member name spells Centralized; the two texts
        /// are independent, so renaming one leaves the other unchanged.
        /// </summary>
        [Description("UPV CentralisedCommenting")] UPV_CentralizedCommenting,
        [Description("UPV API")] UPV_API,
        [Description("UPV WorkCard")] UPV_WorkCard,
        [Description("UPV VRExport")] UPV_VRExport,

        [Description("PlantReModeller_Piping")] PlantReModeller_Piping,
        [Description("PlantReModeller_Equipment")] PlantReModeller_Equipment,
        [Description("PlantReModeller_Structural")] PlantReModeller_Structural,

        [Description("UniversalReporter")] UniversalReporter,
        /// <summary>
        /// C# identifiers cannot begin with a digit, so the member spells the leading 3 as ThreeD
        /// while its Description keeps 3D.
        /// </summary>
        [Description("3D ReportAdapter")] ThreeD_ReportAdapter,
        [Description("Review Adapter")] ReviewAdapter,
        [Description("DocumentAdapter")] DocumentAdapter,
        [Description("PDS ReportAdapter")] PDS_ReportAdapter,
        [Description("3D SymbolDesigner")] ThreeD_SymbolDesigner,
        [Description("PID ReportAdapter")] PID_ReportAdapter,
        [Description("Mat ReportAdapter")] Mat_ReportAdapter,
        [Description("3D EditAdapter")] ThreeD_EditAdapter,
        [Description("PID EditAdapter")] PID_EditAdapter,
        [Description("Xls EditAdapter")] Xls_EditAdapter,
        [Description("Inst ReportAdapter")] Inst_ReportAdapter,
        [Description("El ReportAdapter")] El_ReportAdapter,

        /// <summary>
        /// The same rule applies here: the member is SThreeD2PDS and the description is S3D2PDS.
        /// </summary>
        [Description("S3D2PDS")] SThreeD2PDS,

        [Description("QualityAssuranceModule")] QualityAssuranceModule,
        [Description("ProgressXpert")] ProgressXpert,
        [Description("SpecXpert")] SpecXpert,

        [Description("IFC Adapter")] IFC_Adapter,
        [Description("PDMS Adapter")] PDMS_Adapter,
        [Description("DrawingXpert")] DrawingXpert,
        [Description("IntelliPID Adapter")] IntelliPID_Adapter,
        [Description("Autocad Adapter")] Autocad_Adapter,
        [Description("LaserscanAdapter")] LaserscanAdapter,
        [Description("Navisworks Adapter")] Navisworks_Adapter,

        [Description("LaserScan View&Work")] LaserScanViewAndWork,

        [Description("DrawingOptimizer")] DrawingOptimizer,

        [Description("PdfPidAdapter")] PdfPidAdapter,

        [Description("PrimaveraAdapter")] PrimaveraAdapter
    }
}
