/*
 * Holds one BSSID-to-alias pair for editing and writes each accepted change straight into the
 * shared AliasStorage. Setting BssidValue parses the text. If it does not parse, or the storage
 * already has that MAC, the context is told to show an invalid BSSID. Otherwise the stored alias
 * moves from the old key to the new one. Setting Alias ignores empty or whitespace-only text and
 * stores the new alias under the current BSSID.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;

namespace LorlaTo.ViewModels
{
  /// <summary>Wi-Fi alias view-model.</summary>
  public class AliasViewModel : ViewModel
  {
    #region Private members

    /// <summary>Binds to the <see cref="Bssid"/> property.</summary>
    private Mac m_Bssid;

    /// <summary>Binds to the <see cref="BssidValue"/> property.</summary>
    private string m_BssidValue;

    /// <summary>Binds to the <see cref="Alias"/> property.</summary>
    private string m_Alias;

    /// <summary>Binds to alias storage.</summary>
    private readonly AliasStorage m_Storage;

    /// <summary>Alias view-model context.</summary>
    private readonly IAliasViewModelContext m_Context;

    #endregion


    #region AliasViewModel() Constructors

    /// <summary>Constructor.</summary>
    /// <param name="bssid">Initial BSSID.</param>
    /// <param name="alias">Initial alias.</param>
    /// <param name="storage">Alias storage.</param>
    /// <param name="context">Context.</param>
    public AliasViewModel(Mac bssid, string alias, AliasStorage storage, IAliasViewModelContext context)
    {
      if (alias == null)
        throw new ParameterException("alias", alias);

      if(storage == null)
        throw new ParameterException("storage", storage);

      if (context == null)
        throw new ParameterException("context", context);

      this.m_Bssid = bssid;
      // The cached text form is what BssidValue returns and what its setter compares incoming text
      // against.
      this.m_BssidValue = bssid.ToString();
      this.m_Alias = alias;
      this.m_Storage = storage;
      this.m_Context = context;
    }

    #endregion


    #region AliasViewModel: Public properties

    /// <summary>BSSID value.</summary>
    public Mac Bssid
    {
      get { return this.m_Bssid; }
    }


    /// <summary>BSSID value.</summary>
    public string BssidValue
    {
      get
      { return this.m_BssidValue; }
      set
      {
        if (value == null)
          throw new PropertyAssignmentException(value, "BssidValue");

        // Text equal to the cached form is a no-op, so re-entering the current BSSID neither
        // validates nor raises events.
        if (this.m_BssidValue != value)
        {
          Mac parsedValue;
          // The new MAC must parse and must not already be a storage key, so moving this alias can
          // never overwrite another entry.
          if (Mac.TryParse(value, out parsedValue) &&
              !this.m_Storage.Has(parsedValue))
          {
            // The old key is kept so its alias can still be looked up after the fields switch to
            // the new MAC.
            var bssid = this.m_Bssid;
            this.m_Bssid = parsedValue;
            // The field takes Mac.ToString of the parsed value, not the typed text, so later
            // comparisons use the formatted form.
            this.m_BssidValue = parsedValue.ToString();
            RaisePropertyChangedEvent("BssidValue");

            // Get, Forget and Set in this order move the alias: read it under the old key, drop
            // that key, then store it under the new one.
            var alias = this.m_Storage.Get(bssid);
            this.m_Storage.Forget(bssid);
            this.m_Storage.Set(this.m_Bssid, alias);
          }
          else
          {
            this.m_Context.ShowInvalidBssid();
            // Raised although nothing changed, so a bound view reads back the unchanged value and
            // drops the rejected text.
            RaisePropertyChangedEvent("BssidValue");
          }
        }
      }
    }


    /// <summary>Alias value.</summary>
    public string Alias
    {
      get
      { return this.m_Alias; }
      set
      {
        if(value == null)
          throw new PropertyAssignmentException(value, "Alias");

        // Empty or whitespace-only text is ignored silently and the last alias stays both here and
        // in storage.
        if (this.m_Alias != value && !string.IsNullOrWhiteSpace(value))
        {
          this.m_Alias = value;
          RaisePropertyChangedEvent("Alias");

          this.m_Storage.Set(this.m_Bssid, this.m_Alias);
        }
      }
    }

    #endregion
  }
}
