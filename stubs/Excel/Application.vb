' Stand-in for the spreadsheet program (Microsoft.Office.Interop.Excel): an in-process object model
' that keeps its workbooks, sheets and cell values in memory. It has only the members that the
' add-in's code calls, declared on the interfaces that the wrapper reaches by name, with the
' argument forms that Mono's reflection binds.
Imports System.Collections.Generic
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Interop.Excel

    Public Enum XlWindowState
        xlMaximized = -4137
        xlMinimized = -4140
        xlNormal = -4143
    End Enum

    Public Interface Application
        ReadOnly Property Version As String
        Property Visible As Boolean
        Property WindowState As XlWindowState
        Property ScreenUpdating As Boolean
        ReadOnly Property Workbooks As Workbooks
        ReadOnly Property ActiveWorkbook As Workbook
        ReadOnly Property ActiveSheet As Object
        ReadOnly Property ActiveWindow As Window
        ReadOnly Property ActiveCell As Range
        ReadOnly Property Selection As Object
        Sub Quit()
    End Interface

    Public Class ApplicationClass
        Implements Application

        Friend ReadOnly Books As New WorkbooksClass(Me)
        Friend CurrentSelection As RangeClass
        Friend CurrentCell As RangeClass
        Private ReadOnly _window As New WindowClass(Me)

        Public ReadOnly Property Version As String Implements Application.Version
            Get
                ' Always "16.0" in this stub, whereas the real Application reports the version of
                ' the Excel that is running.
                Return "16.0"
            End Get
        End Property

        Public Property Visible As Boolean Implements Application.Visible
        Public Property WindowState As XlWindowState = XlWindowState.xlNormal Implements Application.WindowState
        Public Property ScreenUpdating As Boolean = True Implements Application.ScreenUpdating

        Public ReadOnly Property Workbooks As Workbooks Implements Application.Workbooks
            Get
                Return Books
            End Get
        End Property

        Public ReadOnly Property ActiveWorkbook As Workbook Implements Application.ActiveWorkbook
            Get
                Return Books.Active
            End Get
        End Property

        Public ReadOnly Property ActiveSheet As Object Implements Application.ActiveSheet
            Get
                Return Books.Active?.ActiveSheet
            End Get
        End Property

        Public ReadOnly Property ActiveWindow As Window Implements Application.ActiveWindow
            Get
                Return If(Books.Active Is Nothing, Nothing, _window)
            End Get
        End Property

        Public ReadOnly Property ActiveCell As Range Implements Application.ActiveCell
            Get
                Return CurrentCell
            End Get
        End Property

        Public ReadOnly Property Selection As Object Implements Application.Selection
            Get
                Return CurrentSelection
            End Get
        End Property

        Public Sub Quit() Implements Application.Quit
            ' Quit here only empties the workbook list and hides the application. The workbooks
            ' are not marked closed, so their ranges keep working. Real Excel ends the process and
            ' may first prompt to save changes.
            Books.Items.Clear()
            Books.Active = Nothing
            Visible = False
        End Sub
    End Class

    Public Interface Window
        ReadOnly Property RangeSelection As Range
    End Interface

    Public Class WindowClass
        Implements Window

        Private ReadOnly _application As ApplicationClass

        Friend Sub New(application As ApplicationClass)
            _application = application
        End Sub

        Public ReadOnly Property RangeSelection As Range Implements Window.RangeSelection
            Get
                Return _application.CurrentSelection
            End Get
        End Property
    End Class

End Namespace
