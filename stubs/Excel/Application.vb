' Stand-in for the spreadsheet program (Microsoft.Office.Interop.Excel): an in-process object model
' that keeps its workbooks, sheets and cell values in memory. It has only the members that the
' add-in's code calls, and is reached by the same names and argument forms.
Imports System.Collections.Generic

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
        ReadOnly Property Workbooks As Workbooks
        Sub Quit()
    End Interface

    Public Class ApplicationClass
        Implements Application

        Private ReadOnly _workbooks As WorkbooksClass

        Public Sub New()
            _workbooks = New WorkbooksClass(Me)
        End Sub

        Public ReadOnly Property Version As String Implements Application.Version
            Get
                Return "16.0"
            End Get
        End Property

        Public Property Visible As Boolean Implements Application.Visible
        Public Property WindowState As XlWindowState = XlWindowState.xlNormal Implements Application.WindowState

        Public ReadOnly Property Workbooks As Workbooks Implements Application.Workbooks
            Get
                Return _workbooks
            End Get
        End Property

        Public Sub Quit() Implements Application.Quit
            _workbooks.Items.Clear()
            Visible = False
        End Sub
    End Class

    Public Interface Workbooks
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Add(<System.Runtime.InteropServices.Optional> Optional Template As Object = Nothing) As Workbook
    End Interface

    Public Class WorkbooksClass
        Implements Workbooks

        Friend ReadOnly Items As New List(Of Workbook)
        Private ReadOnly _application As ApplicationClass

        Friend Sub New(application As ApplicationClass)
            _application = application
        End Sub

        Public ReadOnly Property Count As Integer Implements Workbooks.Count
            Get
                Return Items.Count
            End Get
        End Property

        Public Function Add(Optional Template As Object = Nothing) As Workbook Implements Workbooks.Add
            Dim book As New WorkbookClass(_application, "Book" & (Items.Count + 1))
            Items.Add(book)
            Console.WriteLine("Excel stand-in: {0} added (visible: {1}, {2})", book.Name, _application.Visible, _application.WindowState)
            Return book
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return Items.GetEnumerator()
        End Function
    End Class

    Public Interface Workbook
        ReadOnly Property Name As String
    End Interface

    Public Class WorkbookClass
        Implements Workbook

        Private ReadOnly _application As ApplicationClass

        Friend Sub New(application As ApplicationClass, name As String)
            _application = application
            Me.Name = name
        End Sub

        Public ReadOnly Property Name As String Implements Workbook.Name
    End Class

End Namespace
