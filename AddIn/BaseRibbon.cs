/*
 * Base class for COM-visible ribbon callback objects. It holds the ribbon UI handle and the tab
 * label, and answers visibility and image callbacks by control id. It also fills placeholder
 * comments in ribbon XML with buy, feedback and about buttons. Subclasses supply ProgramName and
 * set GetInstanceRequest, and Instance resolves through that delegate.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Teldetix.Properties;
using Teldetix.Utils;
using OfficeCore = Microsoft.Office.Core;

namespace Teldetix
{
  [ComVisible(true)]
  public abstract class BaseRibbon
  {
    private string _tab_Label;

    protected abstract string ProgramName { get; }

    public abstract void SelectProgramTab();

    /// <summary>
    /// Instance returns null until a subclass assigns this delegate.
    /// </summary>
    protected static Func<BaseRibbon> GetInstanceRequest;
    public static BaseRibbon Instance => GetInstanceRequest?.Invoke();

    protected OfficeCore.IRibbonUI RibbonUI { get; set; }

    public virtual void Ribbon_Load(OfficeCore.IRibbonUI ribbonUI) { }

    /// <summary>
    /// Does nothing until RibbonUI has been set, for example by Ribbon_Load in a subclass.
    /// </summary>
    protected void RepaintRibbon() => RibbonUI?.Invalidate();

    public string Tab_Label
    {
      get => _tab_Label;
      // Setting the label invalidates the whole ribbon, so Office calls Tab_GetLabel again and
      // shows the new text.
      protected set
      {
        _tab_Label = value;
        RepaintRibbon();
      }
    }

    public string Tab_GetLabel(OfficeCore.IRibbonControl control) => Tab_Label;

    public virtual bool GetVisible(OfficeCore.IRibbonControl control)
    {
      // The control with id GroupDev is hidden, and every other control is visible unless a
      // subclass overrides this.
      if (control.Id == "GroupDev")
        return false;
      return true;
    }

    public virtual Bitmap GetImage(OfficeCore.IRibbonControl control)
    {
      switch (control.Id)
      {
        case "ButtonFeedback": return Resources.Ribbon_Feedback;
        case "ButtonHelp": return Resources.Ribbon_Help;
        case "ButtonAbout": return Resources.Ribbon_About;
        case "ButtonActivate": return Resources.Ribbon_ActivateLicense;
        case "ButtonBuySmall": return Resources.Ribbon_BuyLicense_Small;
        case "ButtonBuyBig": return Resources.Ribbon_BuyLicense_Big;
        // Controls not listed here get no custom image.
        default: return null;
      }
    }

    public void ButtonHelp_Click(OfficeCore.IRibbonControl control)
    {
      Util.LaunchURL(Constants.WebUrls.HelpURL);
    }

    public void ButtonBuy_Click(OfficeCore.IRibbonControl control)
    {
      Util.LaunchURL(Constants.WebUrls.PurchaseUrl);
    }

    public void Auth_IsAuthenticatedChanged(bool newValue)
    {
      // Only the buy split button is invalidated, so its GetVisible callback runs again after the
      // authentication state changes.
      RibbonUI.InvalidateControl("SplitButtonBuy");
    }

    protected virtual string OverrideRibbonParts(string ribbonXml)
    {
      // The parts are applied in the order buy buttons, feedback, about. Each Replace swaps every
      // occurrence of its placeholder, and XML without a placeholder passes through unchanged.
      return OverrideRibbonAbout(OverrideRibbonFeedbacks(OverrideRibbonBuyButtons(ribbonXml)));
    }

    private string OverrideRibbonBuyButtons(string ribbonXml)
    {
      // The onAction, getImage and getVisible names in this XML are resolved by name as callbacks
      // on the ribbon object.
      return ribbonXml.Replace(
        "<!--RibbonPart_ButtonBuy-->", @"<splitButton id=""SplitButtonBuy""
                       size=""large""
                       getVisible=""GetVisible"">
            <button id=""ButtonBuyBig""
                    onAction=""ButtonBuy_Click""
                    getImage=""GetImage""
                    label=""Buy Pro version"" />
            <menu id=""MenuBuy"">
              <button id=""ButtonBuySmall""
                      onAction=""ButtonBuy_Click""
                      getImage=""GetImage""
                      label=""Buy Pro version"" />
              <button id=""ButtonActivate""
                      onAction=""ButtonActivate_Click""
                      getImage=""GetImage""
                      label=""Activate your copy"" />
            </menu>
          </splitButton>");
    }

    private string OverrideRibbonFeedbacks(string ribbonXml)
    {
      // ProgramName is concatenated directly into the supertip attribute text.
      var ribbonPartFeedbacks =
        @"<button id=""ButtonFeedback""
                  getImage=""GetImage""
                  onAction=""ButtonFeedback_Click""
                  supertip=""Send feedback / suggestions regarding your experience with " + ProgramName +
        @".""
                  label=""Send Feedback""
                  size=""large"" />";
      return ribbonXml.Replace("<!--RibbonPart_Feedbacks-->", ribbonPartFeedbacks);
    }

    private string OverrideRibbonAbout(string ribbonXml)
    {
      var ribbonPartAbout =
        @"<button id=""ButtonAbout""
                  onAction=""ButtonAbout_Click""
                  getImage=""GetImage""
                  supertip=""View information about " + ProgramName +
        @", with version info, support links, etc.""
                  label=""About""
                  size=""large"" />";
      return ribbonXml.Replace("<!--RibbonPart_About-->", ribbonPartAbout);
    }
  }

}
