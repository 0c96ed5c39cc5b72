/*
 * Keeps an AliasManagement's default alias storage in step with the Aliases application setting.
 * Reload parses each saved "key, value" string into a Mac and an alias, replaces the storage
 * contents with them, and then subscribes to the storage's Updated event. From then on every
 * update writes all entries back through Save. m_IsLoaded records whether the handler is attached,
 * so Reload and Dispose can detach it first and repeated reloads never stack handlers. After
 * Dispose, both Reload and Save throw ObjectDisposedException.
 */
namespace LorlaTo.Models
{
    using System;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.Text.RegularExpressions;
    using BaseFramework.Exceptions;
    using BaseFramework.Modeling;
    using LorlaTo.Base.Entities;
    using LorlaTo.Base.Services;

    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class AliasLoader : Notifying, IDisposable
    {
        #region Fields

        private bool m_IsDisposed;
        private AliasManagement m_AliasManagement;
        /// <summary>
        /// True only once Reload has attached AliasStorageDefault_Updated; Dispose and Reload
        /// detach the handler only when this is set.
        /// </summary>
        private bool m_IsLoaded;

        #endregion

        #region Constructor

        public AliasLoader(AliasManagement management)
        {
            if (management == null)
            {
                throw new ParameterException("management", management);
            }
            this.m_IsDisposed = false;
            this.m_AliasManagement = management;
            this.m_IsLoaded = false;
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            if (!this.m_IsDisposed)
            {
                if (this.m_IsLoaded)
                {
                    this.m_AliasManagement.AliasStorageDefault.Updated -= this.AliasStorageDefault_Updated;
                }
                this.m_AliasManagement = null;
                this.m_IsLoaded = false;
                this.m_IsDisposed = true;
            }
        }

        public void Reload()
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("AliasLoader");
            }
            if (this.m_IsLoaded)
            {
                // The handler stays detached until Reset and Set are done, so any Updated they
                // raise does not call Save from here.
                this.m_AliasManagement.AliasStorageDefault.Updated -= this.AliasStorageDefault_Updated;
            }
            // A null setting leaves the new storage empty, so the default storage ends up cleared.
            var value = AppSettings.Default.Aliases;
            var storage = new AliasStorage();
            if (value != null)
            {
                foreach (var record in value)
                {
                    // Example: "AA:bb:01:02:03:04, Office" gives Key "AA:bb:01:02:03:04" and Value
                    // "Office". The separator must be a comma followed by one space, the value may
                    // be empty, and lines that do not match are skipped silently.
                    var match = Regex.Match(record, @"\A(?<Key>(?:[A-Za-z0-9]{2}:){5}[A-Za-z0-9]{2}), (?<Value>.*)\z");
                    if (match.Success)
                    {
                        var mac = new Mac(match.Groups["Key"].Value);
                        var alias = match.Groups["Value"].Value;
                        storage.Set(mac, alias);
                    }
                }
            }
            this.m_AliasManagement.AliasStorageDefault.Reset();
            this.m_AliasManagement.AliasStorageDefault.Set(storage);
            this.m_AliasManagement.AliasStorageDefault.Updated += this.AliasStorageDefault_Updated;
            this.m_IsLoaded = true;
        }

        public void Save()
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("AliasLoader");
            }
            var storage = new StringCollection();
            foreach (var alias in this.m_AliasManagement.AliasStorageDefault)
            {
                // Written in the same "key, value" layout that the pattern in Reload reads back.
                var record = $"{alias.Key}, {alias.Value}";
                storage.Add(record);
            }
            AppSettings.Default.Aliases = storage;
        }

        #endregion

        #region Event Handlers

        private void AliasStorageDefault_Updated(object sender, EventArgs args)
        {
            this.Save();
        }

        #endregion

        #region Debugging

        private string GetDebuggerDisplay()
        {
            return $"AliasLoader: {(this.m_IsDisposed ? "Disposed" : $"IsLoaded = {this.m_IsLoaded}")}";
        }

        #endregion
    }
}
