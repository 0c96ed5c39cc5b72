namespace LorlaTo.Core
{
    using System;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.Text.RegularExpressions;
    using BaseFramework.Core.Exceptions;
    using BaseFramework.Core.Modeling;
    using LorlaTo.Core.Data;

    /// <summary>
    /// Helper to load and save aliases to the user settings.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class AliasLoader : Notifying, IDisposable
    {
        private bool m_IsDisposed;
        private AliasManagement m_AliasManagement;
        private bool m_IsLoaded;

        /// <summary>
        /// Constructs an element of type <see cref="AliasLoader"/> with specific parameters.
        /// </summary>
        /// <param name="management">Reference to the aliases of this application.</param>
        public AliasLoader(AliasManagement management)
        {
            if (management is null) { throw new ParameterException(nameof(management), management); }

            this.m_IsDisposed = false;
            this.m_AliasManagement = management;
            this.m_IsLoaded = false;
        }

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (this.m_IsDisposed == false)
            {
                // The handler is attached only by Reload, so it is detached only when a load has
                // happened.
                if (this.m_IsLoaded)
                {
                    this.m_AliasManagement.AliasStorageDefault.Updated -= this.AliasStorageDefault_Updated;
                }

                this.m_AliasManagement = null;
                this.m_IsLoaded = false;
                this.m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Reloads all aliases from the user settings.
        /// </summary>
        public void Reload()
        {
            if (this.m_IsDisposed) { throw new ObjectDisposedException(nameof(AliasLoader)); }
            if (this.m_IsLoaded)
            {
                // Detached before reloading so that Reset and Set below do not trigger a save of a
                // half-built list.
                this.m_AliasManagement.AliasStorageDefault.Updated -= this.AliasStorageDefault_Updated;
            }

            var s = AppSettings.Default.Aliases;

            var m = new AliasStorage();
            // Missing settings leave an empty storage, which then replaces the current aliases.
            if (s is not null)
            {
                foreach (var line in s)
                {
                    // Each line is six two-character groups joined by colons, then a comma, a
                    // space and the nickname; the nickname may be empty. Lines that do not match
                    // are skipped without notice.
                    var e = Regex.Match(line, @"\A(?<Key>(?:[A-Za-z0-9]{2}:){5}[A-Za-z0-9]{2}), (?<Value>.*)\z");
                    if (e.Success)
                    {
                        var key = new Mac(e.Groups["Key"].Value);
                        var value = e.Groups["Value"].Value;

                        // A key that appears twice is handed to Set again, so what happens to the
                        // earlier value depends on AliasStorage.
                        m.Set(key, value);
                    }
                }
            }

            this.m_AliasManagement.AliasStorageDefault.Reset();
            this.m_AliasManagement.AliasStorageDefault.Set(m);

            // Attached after the new values are in place, so every later change in the storage is
            // written back to the settings.
            this.m_AliasManagement.AliasStorageDefault.Updated += this.AliasStorageDefault_Updated;

            this.m_IsLoaded = true;
        }

        /// <summary>
        /// Saves all active aliases to the user settings.
        /// </summary>
        public void Save()
        {
            if (this.m_IsDisposed) { throw new ObjectDisposedException(nameof(AliasLoader)); }
            var s = new StringCollection();

            foreach (var item in this.m_AliasManagement.AliasStorageDefault)
            {
                // Written in the same "key, value" shape that Reload parses.
                var line = $@"{item.Key}, {item.Value}";
                s.Add(line);
            }

            // Only the in-memory settings are replaced here; nothing in this method persists them
            // to disk.
            AppSettings.Default.Aliases = s;
        }

        private void AliasStorageDefault_Updated(object sender, EventArgs args)
        {
            Save();
        }

        /// <summary>
        /// Returns a value of type <see cref="string"/> which is displayed when debugging the element. 
        /// </summary>
        /// <returns>Value of type <see cref="string"/>.</returns>
        private string GetDebuggerDisplay()
        {
            return $@"{nameof(AliasLoader)}: {(this.m_IsDisposed ? "Disposed" : $"IsLoaded = {this.m_IsLoaded}")}";
        }
    }
}
