' Stand-in for the spreadsheet program: workbooks and their worksheets (see Application.vb).
Imports System.Collections.Generic
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Interop.Excel

    Public Interface Workbooks
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Add(<[Optional], DefaultParameterValue(Nothing)> Template As Object) As Workbook
    End Interface

    Public Class WorkbooksClass
        Implements Workbooks

        Friend ReadOnly Items As New List(Of WorkbookClass)
        Friend Active As WorkbookClass
        Private ReadOnly _application As ApplicationClass
        Private _created As Integer

        Friend Sub New(application As ApplicationClass)
            _application = application
        End Sub

        Public ReadOnly Property Count As Integer Implements Workbooks.Count
            Get
                Return Items.Count
            End Get
        End Property

        Public Function Add(<[Optional], DefaultParameterValue(Nothing)> Template As Object) As Workbook Implements Workbooks.Add
            ' Template is ignored here, while Excel builds the new workbook from it.
            _created += 1
            Dim book As New WorkbookClass(_application, "Book" & _created)
            Items.Add(book)
            Active = book
            Console.WriteLine("Excel stand-in: {0} added (visible: {1}, {2})", book.Name, _application.Visible, _application.WindowState)
            Return book
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return Items.ToArray().GetEnumerator()
        End Function
    End Class

    Public Interface Workbook
        ReadOnly Property Name As String
        Sub Activate()
        Sub Close()
    End Interface

    Public Class WorkbookClass
        Implements Workbook

        Friend ReadOnly Application As ApplicationClass
        Friend ReadOnly Sheets As New List(Of WorksheetClass)
        Friend ActiveSheet As WorksheetClass
        Friend Closed As Boolean

        Friend Sub New(application As ApplicationClass, name As String)
            Me.Application = application
            Me.Name = name
            ActiveSheet = New WorksheetClass(Me, "Sheet1")
            Sheets.Add(ActiveSheet)
        End Sub

        Public ReadOnly Property Name As String Implements Workbook.Name

        Public Sub Activate() Implements Workbook.Activate
            ' Selection and ActiveCell are left as they were here, while Excel's follow the newly
            ' active window.
            Application.Books.Active = Me
        End Sub

        Public Sub Close() Implements Workbook.Close
            ' Closes without any prompt here, while Excel may ask to save unsaved changes.
            Closed = True
            Application.Books.Items.Remove(Me)
            If Application.Books.Active Is Me Then
                Application.Books.Active = Application.Books.Items.LastOrDefault()
            End If
        End Sub
    End Class

    Public Interface Worksheet
        Property Name As String
        ReadOnly Property Parent As Object
        ReadOnly Property Cells As Range
        ReadOnly Property Rows As Range
        ReadOnly Property Columns As Range
        ReadOnly Property Range(Cell1 As Object) As Range
        ReadOnly Property Range(Cell1 As Object, <[Optional], DefaultParameterValue(Nothing)> Cell2 As Object) As Range
        Sub Activate()
        Sub [Select](<[Optional], DefaultParameterValue(Nothing)> Replace As Object)
    End Interface

    Public Class WorksheetClass
        Implements Worksheet

        Friend Const MaxRows As Integer = 1048576
        Friend Const MaxColumns As Integer = 16384
        Friend ReadOnly Workbook As WorkbookClass
        Friend ReadOnly Values As New Dictionary(Of Long, Object)

        Friend Sub New(workbook As WorkbookClass, name As String)
            Me.Workbook = workbook
            Me.Name = name
        End Sub

        ''' <summary>
        ''' Any name is accepted here. Excel rejects duplicates, names over 31 characters and
        ''' characters such as : / ? * [ ].
        ''' </summary>
        Public Property Name As String Implements Worksheet.Name

        Public ReadOnly Property Parent As Object Implements Worksheet.Parent
            Get
                Return Workbook
            End Get
        End Property

        Public ReadOnly Property Cells As Range Implements Worksheet.Cells
            Get
                Return New RangeClass(Me, 1, 1, MaxRows, MaxColumns, RangeKind.Cells)
            End Get
        End Property

        Public ReadOnly Property Rows As Range Implements Worksheet.Rows
            Get
                Return New RangeClass(Me, 1, 1, MaxRows, MaxColumns, RangeKind.Rows)
            End Get
        End Property

        Public ReadOnly Property Columns As Range Implements Worksheet.Columns
            Get
                Return New RangeClass(Me, 1, 1, MaxRows, MaxColumns, RangeKind.Columns)
            End Get
        End Property

        Public ReadOnly Property Range(Cell1 As Object) As Range Implements Worksheet.Range
            Get
                Return Range(Cell1, Nothing)
            End Get
        End Property

        ''' <summary>An address such as "B2" or "A1:C3", or two cells that span the range.</summary>
        Public ReadOnly Property Range(Cell1 As Object, <[Optional], DefaultParameterValue(Nothing)> Cell2 As Object) As Range Implements Worksheet.Range
            Get
                Dim first As RangeClass = If(TryCast(Cell1, RangeClass), RangeClass.Parse(Me, CStr(Cell1)))
                Dim last As RangeClass = If(TryCast(Cell2, RangeClass), If(Cell2 Is Nothing OrElse TypeOf Cell2 Is System.Reflection.Missing, first, RangeClass.Parse(Me, CStr(Cell2))))
                Return New RangeClass(Me, Math.Min(first.Row1, last.Row1), Math.Min(first.Column1, last.Column1),
                                      Math.Max(first.Row2, last.Row2), Math.Max(first.Column2, last.Column2), RangeKind.Cells)
            End Get
        End Property

        Public Sub Activate() Implements Worksheet.Activate
            Workbook.ActiveSheet = Me
            Workbook.Activate()
        End Sub

        ''' <summary>
        ''' Replace is ignored here, and the application's selection is left as it was.
        ''' </summary>
        Public Sub [Select](<[Optional], DefaultParameterValue(Nothing)> Replace As Object) Implements Worksheet.Select
            Activate()
        End Sub
    End Class

End Namespace
