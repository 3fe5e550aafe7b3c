' Stand-in for the spreadsheet program: a rectangle of cells on a worksheet (see Application.vb).
Imports System.Collections.Generic
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Interop.Excel

    Friend Enum RangeKind
        Cells
        Rows
        Columns
    End Enum

    Public Interface Range
        Inherits IEnumerable
        Default ReadOnly Property Item(RowIndex As Object, <[Optional], DefaultParameterValue(Nothing)> ColumnIndex As Object) As Range
        ReadOnly Property Value As Object
        Property Value(<[Optional], DefaultParameterValue(Nothing)> RangeValueDataType As Object) As Object
        ReadOnly Property AddressLocal As String
        ReadOnly Property Row As Integer
        ReadOnly Property Column As Integer
        ReadOnly Property Count As Integer
        ReadOnly Property Cells As Range
        ReadOnly Property Rows As Range
        ReadOnly Property Columns As Range
        ReadOnly Property Worksheet As Worksheet
        Function [Select]() As Object
        Function Activate() As Object
    End Interface

    Public Class RangeClass
        Implements Range

        Friend ReadOnly Sheet As WorksheetClass
        Friend ReadOnly Row1, Column1, Row2, Column2 As Integer
        Private ReadOnly _kind As RangeKind

        Friend Sub New(sheet As WorksheetClass, row1 As Integer, column1 As Integer, row2 As Integer, column2 As Integer, kind As RangeKind)
            Me.Sheet = sheet
            Me.Row1 = row1
            Me.Column1 = column1
            Me.Row2 = row2
            Me.Column2 = column2
            _kind = kind
        End Sub

        ''' <summary>Reads an A1 address such as "B2", "A1:C3", "A:A" or "3:3"; anything else fails as the program fails.</summary>
        Friend Shared Function Parse(sheet As WorksheetClass, address As String) As RangeClass
            ' This stub accepts only one cell or one rectangle; anything else throws. Excel also
            ' takes defined names and comma-separated unions such as "A1,C3".
            Dim parts = address.Replace("$", "").ToUpperInvariant().Split(":"c)
            If parts.Length > 2 Then Throw BadAddress()
            Dim first = ParseCell(parts(0))
            Dim last = If(parts.Length = 2, ParseCell(parts(1)), first)
            Dim r1 = If(first.Item1 = 0, 1, first.Item1), c1 = If(first.Item2 = 0, 1, first.Item2)
            Dim r2 = If(last.Item1 = 0, WorksheetClass.MaxRows, last.Item1), c2 = If(last.Item2 = 0, WorksheetClass.MaxColumns, last.Item2)
            Return New RangeClass(sheet, Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2), RangeKind.Cells)
        End Function

        Private Shared Function ParseCell(text As String) As Tuple(Of Integer, Integer)
            Dim column = 0, i = 0
            While i < text.Length AndAlso Char.IsLetter(text(i))
                column = column * 26 + (AscW(text(i)) - AscW("A"c) + 1)
                i += 1
            End While
            Dim row = 0
            If i < text.Length AndAlso Not Integer.TryParse(text.Substring(i), row) Then Throw BadAddress()
            If (column = 0 AndAlso row = 0) OrElse column > WorksheetClass.MaxColumns OrElse row < 0 OrElse row > WorksheetClass.MaxRows Then Throw BadAddress()
            Return Tuple.Create(row, column)
        End Function

        Private Shared Function BadAddress() As COMException
            Return New COMException("Exception from HRESULT: 0x800A03EC", &H800A03EC)
        End Function

        ''' <summary>A range of a closed workbook is gone, as the program reports it.</summary>
        Private Sub CheckAlive()
            If Sheet.Workbook.Closed Then Throw New COMException("Object required", &H800A01A8)
        End Sub

        Private ReadOnly Property Height As Integer
            Get
                Return Row2 - Row1 + 1
            End Get
        End Property

        Private ReadOnly Property Width As Integer
            Get
                Return Column2 - Column1 + 1
            End Get
        End Property

        Private Shared Function Key(row As Integer, column As Integer) As Long
            Return CLng(row) * WorksheetClass.MaxColumns + column
        End Function

        Private Function Cell(row As Integer, column As Integer) As RangeClass
            Return New RangeClass(Sheet, row, column, row, column, RangeKind.Cells)
        End Function

        Default Public ReadOnly Property Item(RowIndex As Object, <[Optional], DefaultParameterValue(Nothing)> ColumnIndex As Object) As Range Implements Range.Item
            Get
                CheckAlive()
                Dim index = CInt(RowIndex)
                If ColumnIndex IsNot Nothing AndAlso TypeOf ColumnIndex IsNot System.Reflection.Missing Then
                    Return Cell(Row1 + index - 1, Column1 + CInt(ColumnIndex) - 1)
                End If
                Select Case _kind
                    Case RangeKind.Rows
                        Return New RangeClass(Sheet, Row1 + index - 1, Column1, Row1 + index - 1, Column2, RangeKind.Rows)
                    Case RangeKind.Columns
                        Return New RangeClass(Sheet, Row1, Column1 + index - 1, Row2, Column1 + index - 1, RangeKind.Columns)
                End Select
                Return Cell(Row1 + (index - 1) \ Width, Column1 + (index - 1) Mod Width)
            End Get
        End Property

        Public ReadOnly Property Value As Object Implements Range.Value
            Get
                Return Value(Nothing)
            End Get
        End Property

        ''' <summary>One cell gives its value; more give a 1-based two-dimensional array, as the program does.</summary>
        Public Property Value(<[Optional], DefaultParameterValue(Nothing)> RangeValueDataType As Object) As Object Implements Range.Value
            Get
                ' RangeValueDataType is ignored here, unlike Excel, which returns other formats,
                ' such as XML spreadsheet text, for values other than the default.
                CheckAlive()
                If Height = 1 AndAlso Width = 1 Then Return GetCell(Row1, Column1)
                Dim values = Array.CreateInstance(GetType(Object), {Height, Width}, {1, 1})
                For Each entry In Sheet.Values
                    Dim row = CInt(entry.Key \ WorksheetClass.MaxColumns), column = CInt(entry.Key Mod WorksheetClass.MaxColumns)
                    If row >= Row1 AndAlso row <= Row2 AndAlso column >= Column1 AndAlso column <= Column2 Then
                        values.SetValue(entry.Value, row - Row1 + 1, column - Column1 + 1)
                    End If
                Next
                Return values
            End Get
            Set(value As Object)
                CheckAlive()
                ' A string is stored as given here, while Excel converts text such as "12" to a
                ' number. A one-dimensional array is stored whole in every cell here, while Excel
                ' spreads it across a row.
                Dim values = TryCast(value, Array)
                If values IsNot Nothing AndAlso values.Rank = 2 Then
                    ' When the array is smaller than the range, the extra cells keep their old
                    ' values here, while Excel fills them with #N/A.
                    For r = 0 To Math.Min(Height, values.GetLength(0)) - 1
                        For c = 0 To Math.Min(Width, values.GetLength(1)) - 1
                            SetCell(Row1 + r, Column1 + c, values.GetValue(values.GetLowerBound(0) + r, values.GetLowerBound(1) + c))
                        Next
                    Next
                Else
                    For r = Row1 To Row2
                        For c = Column1 To Column2
                            SetCell(r, c, value)
                        Next
                    Next
                End If
            End Set
        End Property

        Private Function GetCell(row As Integer, column As Integer) As Object
            Dim value As Object = Nothing
            Sheet.Values.TryGetValue(Key(row, column), value)
            Return value
        End Function

        Private Sub SetCell(row As Integer, column As Integer, value As Object)
            If value Is Nothing OrElse (TypeOf value Is String AndAlso CStr(value) = "") Then
                Sheet.Values.Remove(Key(row, column))
            Else
                Sheet.Values(Key(row, column)) = value
            End If
        End Sub

        Public ReadOnly Property AddressLocal As String Implements Range.AddressLocal
            Get
                ' Whole columns come out as "$A$1:$A$1048576" here, not "$A:$A" as Excel writes
                ' them. Like the other members without CheckAlive, this keeps working after the
                ' workbook closes.
                Dim first = "$" & ColumnName(Column1) & "$" & Row1
                Return If(Height = 1 AndAlso Width = 1, first, first & ":$" & ColumnName(Column2) & "$" & Row2)
            End Get
        End Property

        Private Shared Function ColumnName(column As Integer) As String
            Dim name = ""
            While column > 0
                column -= 1
                name = ChrW(AscW("A"c) + column Mod 26) & name
                column \= 26
            End While
            Return name
        End Function

        Public ReadOnly Property Row As Integer Implements Range.Row
            Get
                Return Row1
            End Get
        End Property

        Public ReadOnly Property Column As Integer Implements Range.Column
            Get
                Return Column1
            End Get
        End Property

        Public ReadOnly Property Count As Integer Implements Range.Count
            Get
                Select Case _kind
                    Case RangeKind.Rows
                        Return Height
                    Case RangeKind.Columns
                        Return Width
                End Select
                ' Capped at Integer.MaxValue here. Excel raises an overflow error when a range,
                ' such as the whole sheet, holds more cells than an Integer can count.
                Return CInt(Math.Min(Integer.MaxValue, CLng(Height) * Width))
            End Get
        End Property

        Public ReadOnly Property Cells As Range Implements Range.Cells
            Get
                Return New RangeClass(Sheet, Row1, Column1, Row2, Column2, RangeKind.Cells)
            End Get
        End Property

        Public ReadOnly Property Rows As Range Implements Range.Rows
            Get
                Return New RangeClass(Sheet, Row1, Column1, Row2, Column2, RangeKind.Rows)
            End Get
        End Property

        Public ReadOnly Property Columns As Range Implements Range.Columns
            Get
                Return New RangeClass(Sheet, Row1, Column1, Row2, Column2, RangeKind.Columns)
            End Get
        End Property

        Public ReadOnly Property Worksheet As Worksheet Implements Range.Worksheet
            Get
                Return Sheet
            End Get
        End Property

        Public Function [Select]() As Object Implements Range.Select
            ' Excel fails to select a range on a sheet that is not active; this stub activates the
            ' sheet first.
            CheckAlive()
            Sheet.Activate()
            Sheet.Workbook.Application.CurrentSelection = Me
            Sheet.Workbook.Application.CurrentCell = Cell(Row1, Column1)
            Return True
        End Function

        Public Function Activate() As Object Implements Range.Activate
            CheckAlive()
            Sheet.Activate()
            ' The selection is never changed here, while Excel makes the cell the selection when
            ' it lies outside the current one.
            Sheet.Workbook.Application.CurrentCell = Cell(Row1, Column1)
            Return True
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Dim items As New List(Of Range)
            For i = 1 To Count
                items.Add(Item(i, Nothing))
            Next
            Return items.GetEnumerator()
        End Function

    End Class

End Namespace
