' Stand-in for the spreadsheet program: object types that the add-in names but whose members no job
' calls yet, and the handler types of the program's events (see Application.vb).
Imports System.Runtime.InteropServices
Namespace Microsoft.Office.Interop.Excel

    ''' <summary>
    ''' This interface and the other memberless ones down to ProtectedViewWindow have no members
    ''' here, unlike the library's interfaces of those names.
    ''' </summary>
    Public Interface Areas
    End Interface

    Public Interface Border
    End Interface

    Public Interface Borders
    End Interface

    Public Interface Characters
    End Interface

    Public Interface Dialog
    End Interface

    Public Interface Dialogs
    End Interface

    Public Interface Font
    End Interface

    Public Interface FormatCondition
    End Interface

    Public Interface FormatConditions
    End Interface

    Public Interface HPageBreak
    End Interface

    Public Interface HPageBreaks
    End Interface

    Public Interface Hyperlink
    End Interface

    Public Interface Hyperlinks
    End Interface

    Public Interface Interior
    End Interface

    Public Interface Name
    End Interface

    Public Interface Names
    End Interface

    Public Interface PageSetup
    End Interface

    Public Interface Ranges
    End Interface

    Public Interface Sheets
    End Interface

    Public Interface Style
    End Interface

    Public Interface VPageBreak
    End Interface

    Public Interface VPageBreaks
    End Interface

    Public Interface Windows
    End Interface

    Public Interface Chart
    End Interface

    Public Interface PivotTable
    End Interface

    Public Interface XmlMap
    End Interface

    Public Interface ProtectedViewWindow
    End Interface

    Public Enum XlXmlExportResult
        xlXmlExportSuccess = 0
        xlXmlExportValidationFailed = 1
    End Enum

    Public Enum XlXmlImportResult
        xlXmlImportSuccess = 0
        xlXmlImportElementsTruncated = 1
        xlXmlImportValidationFailed = 2
    End Enum

    Public Delegate Sub AppEvents_NewWorkbookEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_WindowActivateEventHandler(Wb As Workbook, Wn As Window)
    Public Delegate Sub AppEvents_WorkbookOpenEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_AfterCalculateEventHandler()
    Public Delegate Sub AppEvents_ProtectedViewWindowActivateEventHandler(Pvw As ProtectedViewWindow)
    Public Delegate Sub AppEvents_ProtectedViewWindowBeforeCloseEventHandler(Pvw As ProtectedViewWindow, Reason As Object, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_ProtectedViewWindowBeforeEditEventHandler(Pvw As ProtectedViewWindow, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_ProtectedViewWindowDeactivateEventHandler(Pvw As ProtectedViewWindow)
    Public Delegate Sub AppEvents_ProtectedViewWindowOpenEventHandler(Pvw As ProtectedViewWindow)
    Public Delegate Sub AppEvents_ProtectedViewWindowResizeEventHandler(Pvw As ProtectedViewWindow)
    Public Delegate Sub AppEvents_SheetBeforeDoubleClickEventHandler(Sh As Object, Target As Range, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_SheetBeforeRightClickEventHandler(Sh As Object, Target As Range, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_SheetCalculateEventHandler(Sh As Object)
    Public Delegate Sub AppEvents_SheetFollowHyperlinkEventHandler(Sh As Object, Target As Hyperlink)
    Public Delegate Sub AppEvents_SheetPivotTableAfterValueChangeEventHandler(Sh As Object, TargetPivotTable As PivotTable, TargetRange As Range)
    Public Delegate Sub AppEvents_SheetPivotTableBeforeAllocateChangesEventHandler(Sh As Object, TargetPivotTable As PivotTable, ValueChangeStart As Integer, ValueChangeEnd As Integer, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_SheetPivotTableBeforeCommitChangesEventHandler(Sh As Object, TargetPivotTable As PivotTable, ValueChangeStart As Integer, ValueChangeEnd As Integer, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_SheetPivotTableBeforeDiscardChangesEventHandler(Sh As Object, TargetPivotTable As PivotTable, ValueChangeStart As Integer, ValueChangeEnd As Integer)
    Public Delegate Sub AppEvents_SheetPivotTableUpdateEventHandler(Sh As Object, Target As PivotTable)
    Public Delegate Sub AppEvents_SheetSelectionChangeEventHandler(Sh As Object, Target As Range)
    Public Delegate Sub AppEvents_WindowDeactivateEventHandler(Wb As Workbook, Wn As Window)
    Public Delegate Sub AppEvents_WindowResizeEventHandler(Wb As Workbook, Wn As Window)
    Public Delegate Sub AppEvents_WorkbookActivateEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_WorkbookAddinInstallEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_WorkbookAddinUninstallEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_WorkbookAfterSaveEventHandler(Wb As Workbook, Success As Boolean)
    Public Delegate Sub AppEvents_WorkbookAfterXmlExportEventHandler(Wb As Workbook, Map As XmlMap, Url As String, Result As XlXmlExportResult)
    Public Delegate Sub AppEvents_WorkbookAfterXmlImportEventHandler(Wb As Workbook, Map As XmlMap, IsRefresh As Boolean, Result As XlXmlImportResult)
    Public Delegate Sub AppEvents_WorkbookBeforeCloseEventHandler(Wb As Workbook, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_WorkbookBeforePrintEventHandler(Wb As Workbook, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_WorkbookBeforeSaveEventHandler(Wb As Workbook, SaveAsUI As Boolean, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_WorkbookBeforeXmlExportEventHandler(Wb As Workbook, Map As XmlMap, Url As String, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_WorkbookBeforeXmlImportEventHandler(Wb As Workbook, Map As XmlMap, Url As String, IsRefresh As Boolean, ByRef Cancel As Boolean)
    Public Delegate Sub AppEvents_WorkbookDeactivateEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_WorkbookNewChartEventHandler(Wb As Workbook, Ch As Chart)
    Public Delegate Sub AppEvents_WorkbookNewSheetEventHandler(Wb As Workbook, Sh As Object)
    Public Delegate Sub AppEvents_WorkbookPivotTableCloseConnectionEventHandler(Wb As Workbook, Target As PivotTable)
    Public Delegate Sub AppEvents_WorkbookPivotTableOpenConnectionEventHandler(Wb As Workbook, Target As PivotTable)
    Public Delegate Sub AppEvents_WorkbookRowsetCompleteEventHandler(Wb As Workbook, Description As String, Sheet As String, Success As Boolean)
    Public Delegate Sub AppEvents_WorkbookSyncEventHandler(Wb As Workbook, SyncEventType As Microsoft.Office.Core.MsoSyncEventType)
    Public Delegate Sub DocEvents_BeforeDoubleClickEventHandler(Target As Range, ByRef Cancel As Boolean)
    Public Delegate Sub DocEvents_BeforeRightClickEventHandler(Target As Range, ByRef Cancel As Boolean)
    Public Delegate Sub DocEvents_DeactivateEventHandler()
    Public Delegate Sub DocEvents_FollowHyperlinkEventHandler(Target As Hyperlink)
    Public Delegate Sub DocEvents_PivotTableAfterValueChangeEventHandler(TargetPivotTable As PivotTable, TargetRange As Range)
    Public Delegate Sub DocEvents_PivotTableBeforeAllocateChangesEventHandler(TargetPivotTable As PivotTable, ValueChangeStart As Integer, ValueChangeEnd As Integer, ByRef Cancel As Boolean)
    Public Delegate Sub DocEvents_PivotTableBeforeCommitChangesEventHandler(TargetPivotTable As PivotTable, ValueChangeStart As Integer, ValueChangeEnd As Integer, ByRef Cancel As Boolean)
    Public Delegate Sub DocEvents_PivotTableBeforeDiscardChangesEventHandler(TargetPivotTable As PivotTable, ValueChangeStart As Integer, ValueChangeEnd As Integer)
    Public Delegate Sub DocEvents_PivotTableChangeSyncEventHandler(Target As PivotTable)
    Public Delegate Sub DocEvents_PivotTableUpdateEventHandler(Target As PivotTable)
    Public Delegate Sub DocEvents_SelectionChangeEventHandler(Target As Range)
    Public Delegate Sub WorkbookEvents_AddinInstallEventHandler()
    Public Delegate Sub WorkbookEvents_AddinUninstallEventHandler()
    Public Delegate Sub WorkbookEvents_AfterSaveEventHandler(Success As Boolean)
    Public Delegate Sub WorkbookEvents_AfterXmlExportEventHandler(Map As XmlMap, Url As String, Result As XlXmlExportResult)
    Public Delegate Sub WorkbookEvents_AfterXmlImportEventHandler(Map As XmlMap, IsRefresh As Boolean, Result As XlXmlImportResult)
    Public Delegate Sub WorkbookEvents_BeforePrintEventHandler(ByRef Cancel As Boolean)
    Public Delegate Sub WorkbookEvents_BeforeXmlExportEventHandler(Map As XmlMap, Url As String, ByRef Cancel As Boolean)
    Public Delegate Sub WorkbookEvents_BeforeXmlImportEventHandler(Map As XmlMap, Url As String, IsRefresh As Boolean, ByRef Cancel As Boolean)
    Public Delegate Sub WorkbookEvents_NewChartEventHandler(Ch As Chart)
    Public Delegate Sub WorkbookEvents_NewSheetEventHandler(Sh As Object)
    Public Delegate Sub WorkbookEvents_OpenEventHandler()
    Public Delegate Sub WorkbookEvents_PivotTableCloseConnectionEventHandler(Target As PivotTable)
    Public Delegate Sub WorkbookEvents_PivotTableOpenConnectionEventHandler(Target As PivotTable)
    Public Delegate Sub WorkbookEvents_RowsetCompleteEventHandler(Description As String, Sheet As String, Success As Boolean)
    Public Delegate Sub WorkbookEvents_SheetBeforeDoubleClickEventHandler(Sh As Object, Target As Range, ByRef Cancel As Boolean)
    Public Delegate Sub WorkbookEvents_SheetBeforeRightClickEventHandler(Sh As Object, Target As Range, ByRef Cancel As Boolean)
    Public Delegate Sub WorkbookEvents_SheetCalculateEventHandler(Sh As Object)
    Public Delegate Sub WorkbookEvents_SheetChangeEventHandler(Sh As Object, Target As Range)
    Public Delegate Sub WorkbookEvents_SheetDeactivateEventHandler(Sh As Object)
    Public Delegate Sub WorkbookEvents_SheetFollowHyperlinkEventHandler(Sh As Object, Target As Hyperlink)
    Public Delegate Sub WorkbookEvents_SheetPivotTableAfterValueChangeEventHandler(Sh As Object, TargetPivotTable As PivotTable, TargetRange As Range)
    Public Delegate Sub WorkbookEvents_SheetPivotTableBeforeAllocateChangesEventHandler(Sh As Object, TargetPivotTable As PivotTable, ValueChangeStart As Integer, ValueChangeEnd As Integer, ByRef Cancel As Boolean)
    Public Delegate Sub WorkbookEvents_SheetPivotTableBeforeCommitChangesEventHandler(Sh As Object, TargetPivotTable As PivotTable, ValueChangeStart As Integer, ValueChangeEnd As Integer, ByRef Cancel As Boolean)
    Public Delegate Sub WorkbookEvents_SheetPivotTableBeforeDiscardChangesEventHandler(Sh As Object, TargetPivotTable As PivotTable, ValueChangeStart As Integer, ValueChangeEnd As Integer)
    Public Delegate Sub WorkbookEvents_SheetPivotTableChangeSyncEventHandler(Sh As Object, Target As PivotTable)
    Public Delegate Sub WorkbookEvents_SheetPivotTableUpdateEventHandler(Sh As Object, Target As PivotTable)
    Public Delegate Sub WorkbookEvents_SheetSelectionChangeEventHandler(Sh As Object, Target As Range)
    Public Delegate Sub WorkbookEvents_SyncEventHandler(SyncEventType As Microsoft.Office.Core.MsoSyncEventType)
    Public Delegate Sub WorkbookEvents_WindowActivateEventHandler(Wn As Window)
    Public Delegate Sub WorkbookEvents_WindowDeactivateEventHandler(Wn As Window)
    Public Delegate Sub WorkbookEvents_WindowResizeEventHandler(Wn As Window)

End Namespace

' The host's contract with a COM add-in: the host creates the add-in's class by its ProgId and
' connects it.
Namespace Extensibility

    ''' <summary>
    ''' Lacks further modes that the library defines, such as ext_cm_UISetup.
    ''' </summary>
    Public Enum ext_ConnectMode
        ext_cm_AfterStartup = 0
        ext_cm_Startup = 1
        ext_cm_External = 2
        ext_cm_CommandLine = 3
    End Enum

    ''' <summary>
    ''' Lacks further modes that the library defines, such as ext_dm_UISetupComplete.
    ''' </summary>
    Public Enum ext_DisconnectMode
        ext_dm_HostShutdown = 0
        ext_dm_UserClosed = 1
    End Enum

    Public Interface IDTExtensibility2
        Sub OnConnection(Application As Object, ConnectMode As ext_ConnectMode, AddInInst As Object, ByRef custom As Array)
        Sub OnDisconnection(RemoveMode As ext_DisconnectMode, ByRef custom As Array)
        Sub OnAddInsUpdate(ByRef custom As Array)
        Sub OnStartupComplete(ByRef custom As Array)
        Sub OnBeginShutdown(ByRef custom As Array)
    End Interface

End Namespace

Namespace Microsoft.Office.Core

    ''' <summary>
    ''' Declares only two of the library's CommandBars members.
    ''' </summary>
    Public Interface CommandBars
        Function GetEnabledMso(idMso As String) As Boolean
        Sub ExecuteMso(idMso As String)
    End Interface

    Public Interface IRibbonControl
        ReadOnly Property Id As String
    End Interface

    ''' <summary>
    ''' The library's IRibbonUI also has InvalidateControlMso and ActivateTabMso, which are absent
    ''' here.
    ''' </summary>
    Public Interface IRibbonUI
        Sub Invalidate()
        Sub InvalidateControl(ControlID As String)
        Sub ActivateTab(ControlID As String)
    End Interface

    Public Interface IRibbonExtensibility
        Function GetCustomUI(RibbonID As String) As String
    End Interface

    Public Interface ICustomTaskPaneConsumer
        Sub CTPFactoryAvailable(CTPFactoryInst As ICTPFactory)
    End Interface

    Public Enum MsoCTPDockPosition
        msoCTPDockPositionLeft = 0
        msoCTPDockPositionTop = 1
        msoCTPDockPositionRight = 2
        msoCTPDockPositionBottom = 3
        msoCTPDockPositionFloating = 4
    End Enum

    ''' <summary>
    ''' The library's CustomTaskPane also has members such as Width, Height and Window, which are
    ''' absent here.
    ''' </summary>
    Public Interface CustomTaskPane
        ReadOnly Property Title As String
        ReadOnly Property ContentControl As Object
        Property Visible As Boolean
        Property DockPosition As MsoCTPDockPosition
        Sub Delete()
    End Interface

    Public Interface ICTPFactory
        Function CreateCTP(CTPAxID As String, CTPTitle As String, <[Optional], DefaultParameterValue(Nothing)> CTPParentWindow As Object) As CustomTaskPane
    End Interface

    ''' <summary>
    ''' Empty here, while the library's LanguageSettings has LanguageID.
    ''' </summary>
    Public Interface LanguageSettings
    End Interface

    Public Enum MsoAppLanguageID
        msoLanguageIDInstall = 1
        msoLanguageIDUI = 2
        msoLanguageIDHelp = 3
        msoLanguageIDExeMode = 4
        msoLanguageIDUIPrevious = 5
    End Enum

    Public Enum MsoSyncEventType
        msoSyncEventDownloadInitiated = 0
        msoSyncEventDownloadSucceeded = 1
        msoSyncEventDownloadFailed = 2
        msoSyncEventUploadInitiated = 3
        msoSyncEventUploadSucceeded = 4
        msoSyncEventUploadFailed = 5
        msoSyncEventDownloadNoChange = 6
        msoSyncEventOffline = 7
    End Enum

End Namespace
