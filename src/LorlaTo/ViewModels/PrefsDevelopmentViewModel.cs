/*
 * Presents developer preferences as properties that read and write AppSettings.Default directly.
 * It also shows an Iperf version text fetched through a delegate given to the constructor. Changes
 * are announced only through the handler that the constructor attaches to
 * AppSettings.Default.PropertyChanged, which raises the matching local property names. The
 * numbered comments pair each property with its case in that handler. Dispose detaches the handler
 * once, and because AppSettings.Default is a shared instance, this view model stays reachable from
 * it until Dispose is called.
 */
using System;
using System.ComponentModel;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
  public class PrefsDevelopmentViewModel : ViewModel, IDisposable
  {
    private Boolean m_IsDisposed;
    /// <summary>
    /// Invoked on every read of IperfVersion, so the text is never cached.
    /// </summary>
    private readonly Func<String> m_GetIperfVersion;

    // 1) Localization
    public AppSpecificCultureType AppSpecificCultureTypeCurrent
    {
      get => AppSettings.Default.AppSpecificCultureTypeCurrent;
      // Setters here raise nothing themselves; the view only learns of the change when AppSettings
      // raises it back through the handler.
      set => AppSettings.Default.AppSpecificCultureTypeCurrent = value;
    }
    public String AppSpecificCultureTypeCurrentName
    {
      get { 
        // Maps the current culture type to its localized menu text; an enum value with no case
        // gives an empty string.
        switch (AppSettings.Default.AppSpecificCultureTypeCurrent)
        {
          case AppSpecificCultureType.Auto:   { return Doc.MenuItem_AutoDetect; }
          case AppSpecificCultureType.De_De:  { return Doc.MenuItem_DeDe; }
          case AppSpecificCultureType.En_Us:  { return Doc.MenuItem_EnUs; }
          case AppSpecificCultureType.Es_Es:  { return Doc.MenuItem_EsEs; }
          case AppSpecificCultureType.Fr_Fr:  { return Doc.MenuItem_FrFr; }
          case AppSpecificCultureType.Ja_Jp:  { return Doc.MenuItem_JaJp; }
          case AppSpecificCultureType.Pt_Pt:  { return Doc.MenuItem_PtPt; }
          default:                            { return String.Empty; }
        }
      }
    }
    // 2) Always show the start window after launch the app
    public bool IsStartWindowAlwaysShowEnabled
    {
      get => AppSettings.Default.IsStartWindowAlwaysShowEnabled;
      set => AppSettings.Default.IsStartWindowAlwaysShowEnabled = value;
    }
    // 3) Dev Analytics
    public bool IsBetaAnalyticsEnabled
    {
      // The local name differs from the settings name IsDevAnalyticsEnabled, so the handler
      // translates it for case 3.
      get => AppSettings.Default.IsDevAnalyticsEnabled;
      set => AppSettings.Default.IsDevAnalyticsEnabled = value;
    }
    // 4) Share temp directory
    public Boolean IsTemporaryDirectoryShared
    {
      get => AppSettings.Default.IsTemporaryDirectoryShared;
      set => AppSettings.Default.IsTemporaryDirectoryShared = value;
    }
    // 5 Show notification about sample project
    public Boolean IsSampleProjectNotificationEnabled
    {
      get => AppSettings.Default.IsSampleProjectNotificationEnabled;
      set => AppSettings.Default.IsSampleProjectNotificationEnabled = value;
    }
    // 6) Show notification about no walls
    public Boolean IsNoWallsNotificationEnabled
    {
      get => AppSettings.Default.IsNoWallsNotificationEnabled;
      set => AppSettings.Default.IsNoWallsNotificationEnabled = value;
    }
    // 7) Show triangulation
    public Boolean IsTriangulationVisible
    {
      get => AppSettings.Default.IsTriangulationVisible;
      set => AppSettings.Default.IsTriangulationVisible = value;
    }
    // 8) Show isolines
    public Boolean IsIsolinesVisible
    {
      get => AppSettings.Default.IsIsolinesVisible;
      set => AppSettings.Default.IsIsolinesVisible = value;
    }
    // 9) Use raster rendering method
    public Boolean IsRasterMethodEnabled
    {
      get => AppSettings.Default.IsRasterMethodEnabled;
      set => AppSettings.Default.IsRasterMethodEnabled = value;
    }
    // 10) Raster resolution multiplier
    public Double RasterMethodMultiplier
    {
      // Passed through unchecked, with no range limit; the settings name RasterStepMultiplier is
      // translated for case 10.
      get => AppSettings.Default.RasterStepMultiplier;
      set => AppSettings.Default.RasterStepMultiplier = value;
    }
    // 11) Iperf version
    public String IperfVersion
    {
      // Newlines become spaces and the ends are trimmed, e.g. "A\nB\n" becomes "A B " and then "A
      // B". No change is ever raised for this property.
      get { return m_GetIperfVersion.Invoke().Replace('\n', ' ').Trim(); }
    }

    public PrefsDevelopmentViewModel(Func<String> getIperfVersion)
      : base()
    {
      if (getIperfVersion == null)
        throw new ParameterException(nameof(getIperfVersion), getIperfVersion);

      m_IsDisposed = false;
      m_GetIperfVersion = getIperfVersion;

      // The handler stays attached until Dispose, because the shared instance holds it.
      AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
    }

    public void Dispose()
    {
      if (!m_IsDisposed)
      {
        AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
        m_IsDisposed = true;
      }
    }

    // Events
    private void AppSettings_PropertyChanged(Object sender, PropertyChangedEventArgs args)
    {
      // Events from any other sender type, and property names with no case below, are ignored.
      if (sender is AppSettings)
      {
        switch (args.PropertyName)
        {
          case nameof(AppSettings.AppSpecificCultureTypeCurrent): // 1)
          {
            RaisePropertyChangedEvent(nameof(AppSpecificCultureTypeCurrent));
            // The display name is derived from the culture type, so both properties are raised
            // together.
            RaisePropertyChangedEvent(nameof(AppSpecificCultureTypeCurrentName));
            break;
          }
          case nameof(AppSettings.IsStartWindowAlwaysShowEnabled): // 2)
          {
            RaisePropertyChangedEvent(nameof(IsStartWindowAlwaysShowEnabled));
            break;
          }
          case nameof(AppSettings.IsDevAnalyticsEnabled): // 3)
          {
            RaisePropertyChangedEvent(nameof(IsBetaAnalyticsEnabled));
            break;
          }
          case nameof(AppSettings.IsTemporaryDirectoryShared): // 4)
          {
            RaisePropertyChangedEvent(nameof(IsTemporaryDirectoryShared));
            break;
          }
          case nameof(AppSettings.IsSampleProjectNotificationEnabled): // 5)
          {
            RaisePropertyChangedEvent(nameof(IsSampleProjectNotificationEnabled));
            break;
          }
          case nameof(AppSettings.IsNoWallsNotificationEnabled): // 6)
          {
            RaisePropertyChangedEvent(nameof(IsNoWallsNotificationEnabled));
            break;
          }
          case nameof(AppSettings.IsTriangulationVisible): // 7)
          {
            RaisePropertyChangedEvent(nameof(IsTriangulationVisible));
            break;
          }
          case nameof(AppSettings.IsIsolinesVisible): // 8)
          {
            RaisePropertyChangedEvent(nameof(IsIsolinesVisible));
            break;
          }
          case nameof(AppSettings.IsRasterMethodEnabled): // 9)
          {
            RaisePropertyChangedEvent(nameof(IsRasterMethodEnabled));
            break;
          }
          case nameof(AppSettings.RasterStepMultiplier): // 10)
          {
            RaisePropertyChangedEvent(nameof(RasterMethodMultiplier));
            break;
          }
        }
      }
    }

  }
}
