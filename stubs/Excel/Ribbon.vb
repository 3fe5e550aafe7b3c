' Stand-in for the spreadsheet program: the host's side of a loaded ribbon, handed to the add-in's
' callbacks (see Application.vb).
Namespace Microsoft.Office.Core

    Public Class RibbonUI
        Implements IRibbonUI

        Public Property ActiveTab As String

        ''' <summary>There is nothing drawn here to draw again.</summary>
        Public Sub Invalidate() Implements IRibbonUI.Invalidate
        End Sub

        Public Sub InvalidateControl(ControlID As String) Implements IRibbonUI.InvalidateControl
        End Sub

        Public Sub ActivateTab(ControlID As String) Implements IRibbonUI.ActivateTab
            ActiveTab = ControlID
        End Sub
    End Class

    Public Class RibbonControl
        Implements IRibbonControl

        Public Sub New(id As String)
            Me.Id = id
        End Sub

        Public ReadOnly Property Id As String Implements IRibbonControl.Id
    End Class

End Namespace
