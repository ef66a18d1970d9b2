#region System used namespace
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enModuleType
	/// </summary>
	public enum enModuleType {
		/// <summary>
		/// Zero is a custom module, not an absence of type, so it cannot serve as "unset".
		/// </summary>
		modCustom = 0,					//사용자가 제작(Matrix 5.0 에서는 사용치 않는 Type임)
		modReportDesigner = 1, 			//MDSL보고서 디자이너
		modReportViewer = 2,			//MDSL보고서 뷰어
		modRepositoryAdmin = 3,			//레파지토리 관리자
		modMetaDesigner = 4,			//MetaStudio 디자이너
		modMetaViewer = 5,				//MetaStudio 뷰어
		modMatrixExplorer = 6,			//M5Explorer
		modSchemaAdmin = 7,				//스키마 관리자
		modControlSheet = 8,			//엑셀 컨트럴 시트
		modWebDesigner = 9,				//웹폼 디자이너
		modRefreshComponent = 10,		// Refresh Component
		modMobile = 11,					//Matrix Mobile
		/// <summary>
		/// 12 and 13 are the shell executables rather than designer or viewer modules.
		/// </summary>
		modbelveLia  = 12,				//belvelia exe(shell)
		modiSHARE	= 13,				//ishare exe(shell)
		// Spellings other parts use: the designer side of a part reports as the report designer,
		// its viewer side as the report viewer.
		Designer = modReportDesigner, DesignerDataSet = modReportDesigner, IBDesigner = modReportDesigner,
		SQLEditor = modReportDesigner, Query = modReportDesigner,
		MS_Excel = modReportViewer, ExcelIntegrate = modReportViewer, IBViewer = modReportViewer,
	}
}
