/*
 * Keeps an in-memory list of cards in step with a directory of ".card" package files. Rescan
 * rebuilds the list by importing every matching file, registering each card name in the name scope
 * and subscribing to card events; files that fail to import, or whose name the scope rejects, are
 * deleted. Adding, removing or editing cards flows through the event handlers into
 * DeferUpdateCard, which records whether each card should exist and, on the first pending change,
 * starts a background task that calls Save ten seconds later. Save drains the pending set under a
 * lock, then exports or deletes each card file while holding that card's own lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using JetBrains.Annotations;

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// Provides operations enabling the management of a collection of project card files compatible with the LorlaTo product family.
    /// Changes to the cards are automatically applied to the underlying file system.
    /// </summary>
    [PublicAPI]
    public class CardManagement : Notifying
    {
        /// <summary>
        /// Used both to filter files in Rescan and to build target paths in Save; the == comparison
        /// is ordinal, so a file ending in ".CARD" is not picked up.
        /// </summary>
        private const string CARD = ".card";
        private readonly AppearanceType m_AppearanceType;
        private string m_WorkingDirectoryPath;
        private StringScope m_NameScope;
        private readonly NotifyingList<Card> m_Cards;
        /// <summary>
        /// Pending changes: true means the card file should be written, false means it should be
        /// deleted. A later entry for the same card overwrites the earlier one, so only the latest
        /// state is saved. An empty dictionary also means no save task is scheduled.
        /// </summary>
        private readonly Dictionary<Card, bool> m_ChangedCards;
        /// <summary>
        /// Guards m_ChangedCards, which is touched both by event handlers and by the background
        /// save task.
        /// </summary>
        private readonly object m_SyncRoot;
        private readonly IDebug m_Debug;

        /// <summary>
        /// Gets the type of appearance.
        /// </summary>
        [PublicAPI]
        public AppearanceType AppearanceType => m_AppearanceType;

        /// <summary>
        /// Gets or sets the working directory path of the manager instance. The path must be valid and accessible.
        /// Supported formats are both absolute and relative. Changes to the path force immediate rescanning for
        /// the new card list. Exceptions thrown during the scan are handled silently.
        /// </summary>
        [PublicAPI]
        public string WorkingDirectoryPath
        {
            get
            {
                return m_WorkingDirectoryPath;
            }
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, nameof(WorkingDirectoryPath));
                }
                // Plain string equality, so a relative and an absolute path to the same folder
                // count as different and still trigger a save and rescan.
                if (m_WorkingDirectoryPath != value)
                {
                    // Pending changes are written to the directory they belong to before it changes.
                    Save();
                    m_WorkingDirectoryPath = value;
                    RaisePropertyChangedEvent(nameof(WorkingDirectoryPath));
                    // Rescan disposes every current card and loads new instances, so Card
                    // references held by callers no longer belong to the list.
                    Rescan();
                }
            }
        }

        /// <summary>
        /// Gets or sets the string scope of the card manager instance (used to ensure unique names of cards).
        /// Changes to the scope force immediate rescanning for card names. Exceptions thrown during the scan
        /// are handled silently.
        /// </summary>
        [PublicAPI]
        public StringScope NameScope
        {
            get
            {
                return m_NameScope;
            }
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, nameof(NameScope));
                }
                // Reference comparison: assigning a different scope instance with the same
                // contents still forces a rescan.
                if (ReferenceEquals(m_NameScope, value) == false)
                {
                    m_NameScope = value;
                    RaisePropertyChangedEvent(nameof(NameScope));
                    Rescan();
                }
            }
        }

        /// <summary>
        /// Gets a list of all managed project cards.
        /// </summary>
        [PublicAPI]
        public NotifyingList<Card> Cards => m_Cards;

        /// <summary>
        /// Constructs a default card management instance.
        /// </summary>
        public CardManagement(AppearanceType appearance, string directory, StringScope scope, IDebug debug = null)
        {
            // Rejects integer values cast to the enum that are not named members.
            if (Enum.IsDefined(typeof(AppearanceType), appearance) == false)
            {
                throw new ParameterException(nameof(appearance), appearance);
            }
            if (directory == null)
            {
                throw new ParameterException(nameof(directory), directory);
            }
            if (scope == null)
            {
                throw new ParameterException(nameof(scope), scope);
            }
            m_AppearanceType = appearance;
            // The constructor does not scan; Cards stays empty until Rescan is called or
            // WorkingDirectoryPath or NameScope is changed.
            m_WorkingDirectoryPath = directory;
            m_NameScope = scope;
            m_Cards = new NotifyingList<Card>();
            m_ChangedCards = new Dictionary<Card, bool>();
            m_SyncRoot = new object();
            m_Debug = debug;
            // From here on, every add or remove on the list queues a deferred export or delete.
            m_Cards.Changed += Cards_Changed;
        }


        #region Methods

        /// <summary>
        /// Tries to import project card definition from the provided file path. Returns true upon success.
        /// </summary>
        [PublicAPI]
        public bool TryImport(string filepath, out Card card)
        {
            if (filepath == null)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }
            card = null;
            try
            {
                Stream stream;
                // The package is opened read-only; the card definition is read from its
                // "/Main.xml" part.
                using (Package package = Package.Open(filepath, FileMode.Open, FileAccess.Read))
                {
                    XmlDocument document = new XmlDocument();
                    Uri partUri = new Uri("/Main.xml", UriKind.Relative);
                    // GetPart throws when the part is missing; the catch below turns that into a
                    // false result.
                    stream = package.GetPart(partUri).GetStream();
                    document.Load(stream);
                    if (Card.TryParse(document.DocumentElement, m_AppearanceType, out card, m_Debug))
                    {
                        // Two preview layouts are supported: the card either lists its preview
                        // part URIs, or the previews are found by their part names.
                        if (card.HasNamedZonePreviews)
                        {
                            int previewCount = card.ZonePreviewPartUris.Count;
                            for (int i = 0; i < previewCount; i++)
                            {
                                Uri pUri = new Uri(card.ZonePreviewPartUris[i], UriKind.Relative);
                                // Listed parts that are absent are skipped, so fewer images than
                                // zones may be loaded.
                                if (package.PartExists(pUri))
                                {
                                    stream = package.GetPart(pUri).GetStream();
                                    card.ZonePreviewImages.Add(ImageManagement.DecodeImage(stream));
                                }
                            }
                            // For example, three zone names but only two preview parts found gives
                            // 2 != 3, so the previews are unbound while the card itself is still
                            // imported.
                            if (card.ZonePreviewImages.Count != card.ZoneNames.Count)
                            {
                                card.UnbindZonePreviews();
                            }
                        }
                        else
                        {
                            foreach (PackagePart p in package.GetParts())
                            {
                                // Accepts parts whose URI contains "/ZonePreviewImage_", eight
                                // characters and ".jpg" with a JPEG content type; images are added
                                // in the order GetParts returns them.
                                if (System.Text.RegularExpressions.Regex.IsMatch(p.Uri.ToString(), @"/ZonePreviewImage_.{8}\.jpg") && p.ContentType == "image/jpeg")
                                {
                                    stream = p.GetStream();
                                    card.ZonePreviewImages.Add(ImageManagement.DecodeImage(stream));
                                }
                            }
                        }
                    }
                } 
            }
            catch (Exception exc)
            {
                m_Debug?.Log(ImportanceType.Error, exc, "An error occurred while importing the project card.");
                // Discards any card parsed before the failure, so the caller never receives a
                // partially loaded card.
                card = null;
            }
            // Success depends on card being non-null, not directly on TryParse's return value.
            return card != null;
        }

        /// <summary>
        /// Exports project card definition to the provided file path.
        /// </summary>
        [PublicAPI]
        public void Export(string filepath, Card card)
        {
            if (filepath == null)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }
            if (card == null)
            {
                throw new ParameterException(nameof(card), card);
            }
            string tempFilepath = null;
            try
            {
                // Export on destination
                if (card.ZonePreviewImages.All(o => o != null) == false)
                {
                    // No file is written and no exception is thrown, so the caller cannot tell the
                    // export was skipped.
                    m_Debug?.Log(ImportanceType.Error, "Project card export skipped: zone preview image is null.");
                    return;
                }
                string directory = Path.GetDirectoryName(filepath);
                // GetDirectoryName returns an empty string for a bare file name such as "a.card",
                // so the current directory is used.
                if (string.IsNullOrEmpty(directory))
                {
                    directory = ".";
                }
                Directory.CreateDirectory(directory);

                // Create a randomized temporary file path
                do
                {
                    // The temp file sits next to the target so the final Replace or Move happens
                    // within one directory; "out.card" becomes "out.card.<16 random
                    // characters>.tmp". The loop retries until the name is unused.
                    tempFilepath = Path.Combine(directory, Path.GetFileName(filepath) + "." + Hashing.GetRandomString(16) + ".tmp");
                } 
                while (File.Exists(tempFilepath));
                using (Package package = Package.Open(tempFilepath, FileMode.Create, FileAccess.ReadWrite))
                {
                    XmlDocument document = new XmlDocument();
                    XmlDeclaration xmldecl = document.CreateXmlDeclaration("1.0", "utf-8", null);
                    document.AppendChild(xmldecl);

                    int previewCount = card.ZonePreviewImages.Count;
                    List<string> paths = new List<string>();
                    for (int i = 0; i < previewCount; i++)
                    {
                        // Preview part names are regenerated on every export and passed to
                        // ToXmlElement, so the XML refers to the same names the parts are created
                        // under.
                        string name = "/ZonePreviewImage_" + Hashing.GetRandomString(8) + ".jpg";
                        paths.Add(name);
                    }
                    XmlElement root = card.ToXmlElement(document, paths);
                    document.AppendChild(root);
                    // The part name must match the one TryImport reads.
                    var stream = package.CreatePart(new Uri("/Main.xml", UriKind.Relative), "text/xml").GetStream();
                    document.Save(stream);
                    for (int i = 0; i < previewCount; i++)
                    {
                        stream = package.CreatePart(new Uri(paths[i], UriKind.Relative), "image/jpeg").GetStream();
                        ImageManagement.EncodeImage(card.ZonePreviewImages[i], stream, ImageManagement.ImageFormat.Jpeg);
                    }
                    package.Flush();
                }

                // Commit the temporary file
                if (File.Exists(filepath))
                {
                    // Replaces the existing file with the temp file's contents; passing null means
                    // no backup copy is kept.
                    File.Replace(tempFilepath, filepath, null);
                }
                else
                {
                    File.Move(tempFilepath, filepath);
                }
                // Clearing the path marks success, so the finally block does not try to delete
                // anything.
                tempFilepath = null;
            }
            catch (Exception exc)
            {
                // Failures are logged and swallowed; the target file keeps its previous contents
                // because only the temp file was written.
                m_Debug?.Log(ImportanceType.Error, exc, "An error occurred while exporting the project card.");
            }
            finally
            {
                // Remove the temporary file in case of failure
                try
                {
                    // Runs after a failure between creating the temp file and committing it;
                    // errors during this cleanup are ignored.
                    if (tempFilepath != null && File.Exists(tempFilepath))
                    {
                        File.Delete(tempFilepath);
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Fully rescans the managed directory. Exceptions thrown during the scan are handled silently.
        /// </summary>
        [PublicAPI]
        public void Rescan()
        {
            // Detached so that the Clear and Add calls below do not queue deletions or re-exports
            // for cards that are only being reloaded.
            m_Cards.Changed -= Cards_Changed;
            try
            {
                foreach (Card card in m_Cards)
                {
                    // Done here by hand because the list handler that normally unregisters removed
                    // cards is detached.
                    m_NameScope.Remove(card);
                    card.Changed -= Card_Changed;
                    card.PropertyChanged -= Card_PropertyChanged;
                    card.Dispose();
                }
                m_Cards.Clear();
                // Creates the working directory if it is missing, so a new path scans as empty
                // rather than failing.
                Directory.CreateDirectory(m_WorkingDirectoryPath);
                foreach (string file in Directory.EnumerateFiles(m_WorkingDirectoryPath))
                {
                    if (Path.GetExtension(file) == CARD)
                    {
                        // A card whose name the scope does not accept, such as a second card with
                        // an already used name, is handled like an unreadable file and its file is
                        // deleted.
                        if (TryImport(file, out Card card) && m_NameScope.IsLegal(card, card.Name))
                        {
                            card.PropertyChanged += Card_PropertyChanged;
                            card.Changed += Card_Changed;
                            m_NameScope.Set(card, card.Name);
                            m_Cards.Add(card);
                        }
                        else
                        {
                            m_Debug?.Log(ImportanceType.Error, "Unable to read a project card from: " + file);
                            File.Delete(file);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception ends the scan early; cards loaded before it stay in the list.
                m_Debug?.Log(ImportanceType.Error, exc, "An error occurred while scanning the working directory.");
            }
            finally
            {
                // Reattached in finally so list tracking resumes even after a failed scan.
                m_Cards.Changed += Cards_Changed;
            }
        }

        /// <summary>
        /// Commits all changes (all changed cards are either exported using the current settings or deleted from the underlying file system.
        /// </summary>
        [PublicAPI]
        public void Save()
        {
            // Snapshot and clear under the lock; because the pending set is then empty, a change
            // made during the slow file work schedules a new deferred save instead of being lost.
            Dictionary<Card, bool> copy = new Dictionary<Card, bool>();
            lock (m_SyncRoot)
            {
                copy = new Dictionary<Card, bool>(m_ChangedCards);
                m_ChangedCards.Clear();
            }
            foreach (KeyValuePair<Card, bool> p in copy)
            {
                try
                {
                    // The card's lock is held for the whole export or delete.
                    Monitor.Enter(p.Key.SyncRoot);
                    // The target is derived from the card's FilePath name, not its Name, and
                    // placed in the current working directory: FilePath "old\Room.card" gives
                    // "<working directory>\Room.card".
                    string filepath = Path.Combine(m_WorkingDirectoryPath, Path.GetFileNameWithoutExtension(p.Key.FilePath) + CARD);
                    if (p.Value)
                    {
                        // Cards with an empty FilePath are never exported.
                        if (string.IsNullOrEmpty(p.Key.FilePath) == false)
                        {
                            Export(filepath, p.Key);
                        }
                    }
                    else
                    {
                        // A removed card is disposed before its file is deleted; an error on one
                        // card is swallowed so the other cards are still processed.
                        p.Key.Dispose();
                        File.Delete(filepath);
                    }
                }
                catch (Exception) { }
                finally
                {
                    Monitor.Exit(p.Key.SyncRoot);
                }
            }
        }

        #endregion


        #region Event handling

        /// <summary>
        /// Records the desired state of a card and makes sure exactly one delayed Save is pending.
        /// </summary>
        private void DeferUpdateCard(Card card, bool exists)
        {
            lock (m_SyncRoot)
            {
                // An empty set means no save is scheduled, so only the first change in a window
                // starts the task; later changes are picked up by the same Save.
                if (m_ChangedCards.Count == 0)
                {
                    // Each 10 seconds changes to project cards are determined and applied in their respective files
                    Task.Run(() =>
                    {
                        Thread.Sleep(10000);
                        Save();
                    });
                }
                // Last write wins: a card added and then removed before the save ends up as false,
                // so its file is deleted.
                m_ChangedCards[card] = exists;
            }
        }

        /// <summary>
        /// Keeps the name scope, the event subscriptions and the pending changes in step with
        /// additions to and removals from the list.
        /// </summary>
        private void Cards_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Card> args)
        {
            // Reset notifications are ignored, so such changes queue neither exports nor deletes.
            if (sender is NotifyingList<Card> && args.Type != NotifyingCollectionChangeType.Reset)
            {
                // Removed cards are unregistered from the scope and queued for file deletion.
                foreach (NotifyingElement<int, Card> element in args.OldElements)
                {
                    Card card = (Card)element;
                    m_NameScope.Remove(card);
                    card.Changed -= Card_Changed;
                    card.PropertyChanged -= Card_PropertyChanged;
                    DeferUpdateCard(card, false);
                }
                // Added cards are registered under their current name and queued for export.
                foreach (NotifyingElement<int, Card> element in args.NewElements)
                {
                    Card card = (Card)element;
                    m_NameScope.Set(card, card.Name);
                    card.PropertyChanged += Card_PropertyChanged;
                    card.Changed += Card_Changed;
                    DeferUpdateCard(card, true);
                }
            }
        }

        /// <summary>
        /// Keeps the scope entry current on rename; the file name comes from FilePath, so a rename
        /// alone does not rename the file.
        /// </summary>
        private void Card_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            Card card = sender as Card;
            if (card != null && args.PropertyName == nameof(Card.Name))
            {
                m_NameScope.Set(card, card.Name);
            }
        }

        /// <summary>
        /// Any content change queues the card for export on the next deferred save.
        /// </summary>
        private void Card_Changed(object sender, EventArgs args)
        {
            Card card = sender as Card;
            if (card != null)
            {
                DeferUpdateCard(card, true);
            }
        }

        #endregion
    }
}
