/*
 * An abstract project model whose property setters check values through Constraints and raise a
 * change notification only when the value really differs. It owns a notifying list of zones. A
 * handler on that list keeps each zone's IsContained flag and the ZoneCurrent selection in step,
 * and calls MarkAsChanged. MarkAsChanged does nothing until MarkAsCompleted has been called. After
 * that, every change gives the project a new Id, a new ChangingTime and sets HasChanges. Derived
 * classes supply zones through the two CtorZone factories, which the copy constructor and
 * CreateZone use.
 */
using System;
using System.Diagnostics;
using System.Linq;
using LorlaTo.Core.Heatmaps;


using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;



namespace LorlaTo.Core.Data.Projects;





/* ======================================================================
 *
 * At the moment, this class and its descendants hardly depend on UTC
 * time ("DateTime.UtcNow"). My trust it is not an accident. But I
 * think it must be recorded somewhere. And this class is a staid
 * candidate to store the fact.
 */
[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public abstract class ProjectBase
    : Notifying
    , IHasParent<ProjectManagementBase>,
      IDisposable
{
    private Boolean m_IsDisposed;




    private readonly ProjectManagementBase m_Parent;
    /// <summary>
    /// Both flags have internal setters, so only code in this assembly can change them; each raises
    /// a notification on a real change.
    /// </summary>
    private          Boolean               m_IsContained;
    private          Boolean               m_IsCurrent;

    public ProjectManagementBase Parent      => m_Parent;
    public Boolean               IsContained
    {
        get => m_IsContained;
        internal set
        {
            if (m_IsContained != value)
            {
                m_IsContained = value;
                RaisePropertyChangedEvent(nameof(IsContained));
            }
        }
    }
    public Boolean IsCurrent
    {
        get => m_IsCurrent;
        internal set
        {
            if (m_IsCurrent != value)
            {
                m_IsCurrent = value;
                RaisePropertyChangedEvent(nameof(IsCurrent));
            }
        }
    }




    private Guid     m_Id;
    private String   m_Name;
    private String   m_Description;
    private DateTime m_CreationTime;
    private OsType   m_Os;
    private Boolean  m_IsSample;

    /// <summary>
    /// Unlike the other identity setters, Id accepts any value without a check.
    /// </summary>
    public Guid     Id { get => m_Id; set { if (m_Id != value) { m_Id = value; RaisePropertyChangedEvent(nameof(Id)); } } }
    public String   Name
    {
        get => m_Name;
        set
        {
            // The Project rule applies: at most 32 characters, at least one non-whitespace
            // character, and no path-like or quote characters, including ':'. A rejected value
            // throws before the field changes.
            if (!Constraints.Naming.IsLegal(value, Constraints.Naming.Rule.Project))
                throw new PropertyAssignmentException(value, nameof(Name));

            if (m_Name != value)
            {
                m_Name = value;
                RaisePropertyChangedEvent(nameof(Name));
            }
        }
    }
    public String   Description
    {
        get => m_Description;
        set
        {
            if (!Constraints.IsDescriptionLegal(value))
                throw new PropertyAssignmentException(value, nameof(Description));

            if (m_Description != value)
            {
                m_Description = value;
                RaisePropertyChangedEvent(nameof(Description));
            }
        }
    }
    public DateTime CreationTime
    {
        get => m_CreationTime;
        set
        {
            if (!Constraints.IsTimeLegal(value))
                throw new PropertyAssignmentException(value, nameof(CreationTime));

            if (m_CreationTime != value)
            {
                m_CreationTime = value;
                RaisePropertyChangedEvent(nameof(CreationTime));
            }
        }
    }
    public OsType   Os
    {
        get => m_Os;
        set
        {
            // Rejects integers cast to OsType that match no named member.
            if (!Enum.IsDefined(typeof(OsType), value))
                throw new PropertyAssignmentException(value, nameof(Os));

            if (m_Os != value)
            {
                m_Os = value;
                RaisePropertyChangedEvent(nameof(Os));
            }
        }
    }
    public Boolean  IsSample   { get => m_IsSample;   set { if (m_IsSample   != value) { m_IsSample   = value; RaisePropertyChangedEvent(nameof(IsSample  )); } } }




    private Boolean  m_HasChanges;
    private DateTime m_ChangingTime;
    private String   m_FilePath;
    private DateTime m_LastOpeningTime;

    /// <summary>
    /// HasChanges and FilePath take any value, including null for FilePath.
    /// </summary>
    public Boolean HasChanges
    {
        get => m_HasChanges;
        set
        {
            if (m_HasChanges != value)
            {
                m_HasChanges = value;
                RaisePropertyChangedEvent(nameof(HasChanges));
            }
        }
    }
    public DateTime ChangingTime
    {
        get => m_ChangingTime;
        set
        {
            if (!Constraints.IsTimeLegal(value))
                throw new PropertyAssignmentException(value, nameof(ChangingTime));

            if (m_ChangingTime != value)
            {
                m_ChangingTime = value;
                RaisePropertyChangedEvent(nameof(ChangingTime));
            }
        }
    }
    public String FilePath
    {
        get => m_FilePath;
        set
        {
            if (m_FilePath != value)
            {
                m_FilePath = value;
                RaisePropertyChangedEvent(nameof(FilePath));
            }
        }
    }
    public DateTime LastOpeningTime
    {
        get => m_LastOpeningTime;
        set
        {
            if (!Constraints.IsTimeLegal(value))
                throw new PropertyAssignmentException(value, nameof(LastOpeningTime));

            if (m_LastOpeningTime != value)
            {
                m_LastOpeningTime = value;
                RaisePropertyChangedEvent(nameof(LastOpeningTime));
            }
        }
    }




    /// <summary>
    /// Created in each constructor with this project as owner; its Changed event drives
    /// Zones_Changed.
    /// </summary>
    private readonly        NotifyingList<ZoneBase, ProjectBase>   m_Zones;
    protected      abstract ZoneBase                               CtorZone();
    protected      abstract ZoneBase                               CtorZone(ZoneBase prototype);

    public NotifyingList<ZoneBase, ProjectBase> Zones => m_Zones;

    private ZoneBase m_ZoneCurrent;
    public  ZoneBase ZoneCurrent
    {
        get => m_ZoneCurrent;
        set
        {
            // Null is allowed only while the list is empty, and a non-null zone must already be in
            // the list, so the selection never points outside Zones.
            if (value == null && m_Zones.Count != 0 || value != null && !m_Zones.Contains(value))
                throw new PropertyAssignmentException(value, nameof(ZoneCurrent));

            if (m_ZoneCurrent != value)
            {
                // Clears the flag on the old zone before setting it on the new one, so at most one
                // zone of this project is marked current.
                if (m_ZoneCurrent != null)
                    m_ZoneCurrent.IsCurrent = false;

                m_ZoneCurrent = value;

                if (m_ZoneCurrent != null)
                    m_ZoneCurrent.IsCurrent = true;

                RaisePropertyChangedEvent(nameof(ZoneCurrent));
            }
        }
    }

    /// <summary>
    /// Stays false until MarkAsCompleted, which lets constructors and loading code fill the project
    /// without changing Id or ChangingTime.
    /// </summary>
    private Boolean m_IsCompleted;




    protected ProjectBase(ProjectManagementBase parent)
    {
        if (parent == null)
            throw new ParameterException("parent", parent);

        // One timestamp is shared by creation, change and last-opening times so that all three
        // start out equal.
        var time = DateTime.UtcNow;

        m_IsDisposed = false;
        m_Parent     = parent;
        m_IsContained = false;
        m_IsCurrent   = false;
        m_Id             = Guid.NewGuid();
        m_Name           = "_DEFAULT_PROJECT_NAME_";
        m_Description    = String.Empty;
        m_CreationTime   = time;
        m_Os             = OsType.Windows;
        m_IsSample       = false;
        m_HasChanges     = false;
        m_ChangingTime   = time;
        m_FilePath       = null;
        m_LastOpeningTime= time;
        m_Zones          = new NotifyingList<ZoneBase, ProjectBase>(this);
        m_ZoneCurrent    = null;
        m_IsCompleted    = false;

        // The subscription comes after all fields are set, because the handler reads m_ZoneCurrent
        // and m_IsCompleted.
        m_Zones.Changed += Zones_Changed;
    }
    /// <summary>
    /// Copies identity, times and flags as they are, including Id, and clones each zone through
    /// CtorZone(prototype).
    /// </summary>
    protected ProjectBase(ProjectManagementBase parent, ProjectBase prototype)
    {
        if (parent == null)
            throw new ParameterException("parent", parent);
        if (prototype == null)
            throw new ParameterException("prototype", prototype);

        m_IsDisposed = false;
        m_Parent     = parent;
        m_IsContained = false;
        m_IsCurrent   = false;
        m_Id             = prototype.m_Id;
        m_Name           = prototype.m_Name;
        m_Description    = prototype.m_Description;
        m_CreationTime   = prototype.m_CreationTime;
        m_Os             = prototype.m_Os;
        m_IsSample       = prototype.m_IsSample;
        m_HasChanges     = prototype.m_HasChanges;
        m_ChangingTime   = prototype.m_ChangingTime;
        m_FilePath       = prototype.m_FilePath;
        m_LastOpeningTime= prototype.m_LastOpeningTime;
        m_Zones          = new NotifyingList<ZoneBase, ProjectBase>(this);
        m_ZoneCurrent    = null;
        m_IsCompleted    = false;

        m_Zones.Changed += Zones_Changed;

        // m_IsCompleted is still false here, so the Changed events raised by these Adds leave Id
        // and ChangingTime untouched.
        foreach (var zone in prototype.m_Zones)
        {
            var copy = CtorZone(zone);
            copy.MarkAsCompleted();

            m_Zones.Add(copy);

            // The handler makes the first added copy current; this line moves the selection to the
            // copy of the prototype's current zone.
            if (zone == prototype.m_ZoneCurrent)
                ZoneCurrent = copy;
        }
    }




    public virtual void Dispose()
    {
        if (!m_IsDisposed)
        {
            // Unsubscribing first means the removals below do not reset IsContained, do not move
            // the current zone and do not mark the project as changed.
            m_Zones.Changed -= Zones_Changed;

            // Walking backwards keeps RemoveAt from shifting the indices of zones not yet visited.
            for (var i = m_Zones.Count - 1; 0 <= i; i--)
            {
                m_Zones[i].Dispose();
                m_Zones.RemoveAt(i);
            }

            m_ZoneCurrent = null;

            m_IsDisposed  = true;
        }
    }




    public ZoneBase CreateZone(String name)
    {
        var zone = CtorZone();
        // Brackets on, no postfix: asking for "Zone" when "Zone" exists gives "Zone (2)". The name
        // is set before Add, and the new zone becomes current only if none was current.
        zone.Name = Constraints.Naming.Revise(name, m_Zones.Select(o => o.Name), true,  null, false, Constraints.Naming.Rule.Zone);
        m_Zones.Add(zone);

        return zone;
    }

    public ZoneBase CreateZone(ZoneBase prototype, String postfix)
    {
        var zone = CtorZone(prototype);
        // The postfix is applied at once, so copying "Hall" with postfix " copy" gives "Hall
        // copy", then "Hall copy (2)" when that is taken.
        zone.Name = Constraints.Naming.Revise(zone.Name, m_Zones.Select(o => o.Name), true, postfix, true, Constraints.Naming.Rule.Zone);
        m_Zones.Add(zone);

        return zone;
    }




    /* ======================================================================
     * M #
     * ------------------------------------------------------------------ # M
     *
     *  ->  Use only in constructor !!!
     */
    public void MarkAsCompleted()
    {
        // No shown code sets the flag back to false.
        m_IsCompleted = true;
    }

    public void MarkAsChanged(DateTime time)
    {
        // Each real change after completion swaps in a fresh Guid, so an Id identifies one
        // particular state of the project.
        if (m_IsCompleted)
        {
            Id = Guid.NewGuid();
            ChangingTime = time;
            HasChanges = true;
        }
    }




    private String GetDebuggerDisplay()
    {
        return $"{nameof(ProjectBase)}: {nameof(Name)} = {m_Name} :: has {m_Zones.Count} zone(s)";
    }




    /// <summary>
    /// Handles both additions and removals in one pass. Old elements are processed before new ones,
    /// so a removed current zone can be replaced within the same event.
    /// </summary>
    private void Zones_Changed(Object sender, NotifyingCollectionChangedEventArgs<Int32, ZoneBase> args)
    {
        if (sender is NotifyingList<ZoneBase, ProjectBase> collection)
        {
            // Removed zones leave the current slot; the first added zone, or else the first zone
            // in the list, takes it, so a replaced current zone gives way to its replacement.
            var current = m_ZoneCurrent;

            foreach (ZoneBase zone in args.OldElements)
            {
                zone.IsContained = false;

                if (zone == current)
                    current = null;
            }

            foreach (ZoneBase zone in args.NewElements)
            {
                zone.IsContained = true;

                if (current == null)
                    current = zone;
            }

            // Falls back to the first zone when the current one was removed and nothing was added;
            // an empty list leaves null, which the ZoneCurrent setter accepts.
            if (current == null && collection.Count != 0)
                current = collection[0];

            ZoneCurrent = current;

            // Any change to the zone list counts as a project change, stamped with the current UTC
            // time.
            MarkAsChanged(DateTime.UtcNow);
        }
    }
} // ProjectBase
