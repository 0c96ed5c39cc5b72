/*
 * Wraps one ProjectBase for editing and display, and builds the child details view models for its
 * buildings and for its zones that have no building. Name and description are edited in two
 * stages: the editor writes DirtyName or DirtyDescription, and OnDataErrorInfoProperty validates
 * that text and writes it to the model. A real change then marks the project changed with the
 * current UTC time. Changes raised by the model come back through Prototype_PropertyChanged, which
 * re-raises them and reloads the Dirty fields. Dispose unhooks the model handler and disposes the
 * children; after that, setters throw and the *Info strings return empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
				/// <summary>
				/// Root details node for a project. It builds one child per building, plus a group
				/// for zones with no building only when such zones exist, so m_UngroupedZones may
				/// be null. Children are disposed together with this object.
				/// </summary>
				public sealed class DetailsProjectViewModel : DataErrorInfoViewModel, IDisposable
				{
								/// <summary>
								/// Set only by Dispose. Every setter checks it, and so do
								/// CommitPendingEdits and the *Info getters.
								/// </summary>
								private bool m_IsDisposed;
								private readonly DetailsViewModel m_Parent;
								private readonly ProjectBase m_Prototype;
								/// <summary>
								/// Pending editor text, which can differ from Name until validation
								/// writes it through.
								/// </summary>
								private string m_DirtyName;
								private bool m_CanChangeName;
								private int m_NameMaxLength;
								private string m_DirtyDescription;
								private bool m_CanChangeDescription;
								private int m_DescriptionMaxLength;
								/// <summary>
								/// Filled once in the constructor, in the model's building order.
								/// Nothing in this class adds to it later, and Dispose empties it,
								/// so BuildingCount reads zero after disposal.
								/// </summary>
								private readonly List<DetailsBuildingViewModel> m_Buildings;
								private readonly DetailsUngroupedZonesViewModel m_UngroupedZones;
								private bool m_IsSelected;

								public DetailsViewModel Parent => m_Parent;

								public string Name
								{
												get => m_Prototype.Name;
												set
												{
																// Only a value that differs from the stored one
																// marks the project changed; setting the same name
																// leaves the change time alone.
																if (m_IsDisposed) throw new ObjectDisposedException("DetailsProjectViewModel");
																if (m_Prototype.Name != value)
																{
																				m_Prototype.Name = value;
																				m_Prototype.MarkAsChanged(DateTime.UtcNow);
																}
												}
								}

								public string DirtyName
								{
												get => m_DirtyName;
												set
												{
																// Rejecting null keeps DirtyName.Trim() in
																// OnDataErrorInfoProperty and CommitPendingEdits
																// from ever seeing a null string.
																if (value == null) throw new PropertyAssignmentException(value, "DirtyName");
																if (m_IsDisposed) throw new ObjectDisposedException("DetailsProjectViewModel");
																if (m_DirtyName != value)
																{
																				m_DirtyName = value;
																				RaisePropertyChangedEvent("DirtyName");
																}
												}
								}

								public bool CanChangeName
								{
												get => m_CanChangeName;
												set
												{
																if (m_IsDisposed) throw new ObjectDisposedException("DetailsProjectViewModel");
																if (m_CanChangeName != value)
																{
																				m_CanChangeName = value;
																				RaisePropertyChangedEvent("CanChangeName");
																}
												}
								}

								public int NameMaxLength
								{
												get => m_NameMaxLength;
												set
												{
																// Zero is accepted; only negative limits are
																// rejected.
																if (value < 0) throw new PropertyAssignmentException(value, "NameMaxLength");
																if (m_IsDisposed) throw new ObjectDisposedException("DetailsProjectViewModel");
																if (m_NameMaxLength != value)
																{
																				m_NameMaxLength = value;
																				RaisePropertyChangedEvent("NameMaxLength");
																}
												}
								}

								public string Description
								{
												get => m_Prototype.Description;
												set
												{
																if (m_IsDisposed) throw new ObjectDisposedException("DetailsProjectViewModel");
																// Same rule as Name: an unchanged description does
																// not stamp the project.
																if (m_Prototype.Description != value)
																{
																				m_Prototype.Description = value;
																				m_Prototype.MarkAsChanged(DateTime.UtcNow);
																}
												}
								}

								public string DirtyDescription
								{
												get => m_DirtyDescription;
												set
												{
																if (value == null) throw new PropertyAssignmentException(value, "DirtyDescription");
																if (m_IsDisposed) throw new ObjectDisposedException("DetailsProjectViewModel");
																if (m_DirtyDescription != value)
																{
																				m_DirtyDescription = value;
																				RaisePropertyChangedEvent("DirtyDescription");
																}
												}
								}

								public bool CanChangeDescription
								{
												get => m_CanChangeDescription;
												set
												{
																if (m_IsDisposed) throw new ObjectDisposedException("DetailsProjectViewModel");
																if (m_CanChangeDescription != value)
																{
																				m_CanChangeDescription = value;
																				RaisePropertyChangedEvent("CanChangeDescription");
																}
												}
								}

								public int DescriptionMaxLength
								{
												get => m_DescriptionMaxLength;
												set
												{
																if (value < 0) throw new PropertyAssignmentException(value, "DescriptionMaxLength");
																if (m_IsDisposed) throw new ObjectDisposedException("DetailsProjectViewModel");
																if (m_DescriptionMaxLength != value)
																{
																				m_DescriptionMaxLength = value;
																				RaisePropertyChangedEvent("DescriptionMaxLength");
																}
												}
								}

								public DateTime CreationTime => m_Prototype.CreationTime;

								public string CreationTimeInfo
								{
												get
												{
																if (!m_IsDisposed)
																{
																				// ToLocalTime treats a DateTime of unspecified kind
																				// as UTC, which matches the UTC stamps written by
																				// MarkAsChanged calls in this class.
																				var localTime = m_Prototype.CreationTime.ToLocalTime();
																				// "g" formats as the current culture's short date
																				// and time. After disposal, this and the other *Info
																				// strings return empty, so bindings blank out
																				// instead of reading the model.
																				return localTime.ToString("g");
																}
																return string.Empty;
												}
								}

								public DateTime ChangingTime => m_Prototype.ChangingTime;

								public string ChangingTimeInfo
								{
												get
												{
																if (!m_IsDisposed)
																{
																				var localTime = m_Prototype.ChangingTime.ToLocalTime();
																				return localTime.ToString("g");
																}
																return string.Empty;
												}
								}

								public DateTime LastOpeningTime => m_Prototype.LastOpeningTime;

								public string LastOpeningTimeInfo
								{
												get
												{
																if (!m_IsDisposed)
																{
																				var localTime = m_Prototype.LastOpeningTime.ToLocalTime();
																				return localTime.ToString("g");
																}
																return string.Empty;
												}
								}

								public bool IsSample => m_Prototype.IsSample;

								public string FilePath => m_Prototype.FilePath;

								public IEnumerable<DetailsBuildingViewModel> Buildings => m_Buildings;

								/// <summary>
								/// True as soon as one building exists, even if that building has
								/// no zones.
								/// </summary>
								public bool HasBuildings => 0 < m_Buildings.Count;

								public DetailsUngroupedZonesViewModel UngroupedZones => m_UngroupedZones;

								/// <summary>
								/// With no buildings, ungrouped zones are shown flat as top-level
								/// items. Otherwise the ungrouped group is appended after the
								/// buildings as one node.
								/// </summary>
								public IEnumerable<ViewModel> Items
								{
												get
												{
																// For example, no buildings and an ungrouped group
																// of 3 zones gives those 3 zones as items. Two
																// buildings plus an ungrouped group gives 3 items:
																// both buildings, then the group.
																if (m_Buildings.Count == 0)
																{
																				if (m_UngroupedZones == null)
																								return Enumerable.Empty<ViewModel>();
																				return m_UngroupedZones.Items;
																}
																if (m_UngroupedZones == null)
																				return m_Buildings;
																// Append builds a new lazy sequence on every read,
																// so callers get no stable collection instance to
																// watch for changes.
																return Enumerable.Append<ViewModel>(m_Buildings.Cast<ViewModel>(), m_UngroupedZones);
												}
								}

								public int BuildingCount => m_Buildings.Count;

								/// <summary>
								/// BuildingCountInfo reads empty after disposal, as the other *Info
								/// strings do, so bindings blank out.
								/// </summary>
								public string BuildingCountInfo => !m_IsDisposed ? BuildingCount.ToString() : string.Empty;

								/// <summary>
								/// The counts are recomputed on every read and no change
								/// notification is raised for them here.
								/// </summary>
								public int ZoneCount => m_Buildings.Sum(o => o.ZoneCount) + (m_UngroupedZones?.ZoneCount ?? 0);

								public string ZoneCountInfo => !m_IsDisposed ? ZoneCount.ToString() : string.Empty;

								/// <summary>
								/// For example, buildings with 2 and 3 snapshots and no ungrouped
								/// group give 5.
								/// </summary>
								public int SnapshotCount => m_Buildings.Sum(o => o.SnapshotCount) + (m_UngroupedZones?.SnapshotCount ?? 0);

								public string SnapshotCountInfo => !m_IsDisposed ? SnapshotCount.ToString() : string.Empty;

								public int DataPointCount => m_Buildings.Sum(o => o.DataPointCount) + (m_UngroupedZones?.DataPointCount ?? 0);

								public string DataPointCountInfo => !m_IsDisposed ? DataPointCount.ToString() : string.Empty;

								public int AccessPointCount => m_Buildings.Sum(o => o.AccessPointCount) + (m_UngroupedZones?.AccessPointCount ?? 0);

								public string AccessPointCountInfo => !m_IsDisposed ? AccessPointCount.ToString() : string.Empty;

								public bool IsSelected
								{
												get => m_IsSelected;
												set
												{
																if (m_IsDisposed) throw new ObjectDisposedException("DetailsProjectViewModel");
																if (m_IsSelected != value)
																{
																				m_IsSelected = value;
																				RaisePropertyChangedEvent("IsSelected");
																				// Selecting the project makes it the parent's
																				// current details item; deselecting does not clear
																				// it.
																				if (m_IsSelected)
																								m_Parent.DetailsCurrent = this;
																}
												}
								}

								/// <summary>
								/// selected is passed down to every child, so whichever node wraps
								/// that object starts selected. Each node compares its own model to
								/// selected by reference.
								/// </summary>
								public DetailsProjectViewModel(DetailsViewModel parent, ProjectBase prototype, object selected = null)
								{
												if (parent == null) throw new ParameterException("parent", parent);
												if (prototype == null) throw new ParameterException("prototype", prototype);
												m_IsDisposed = false;
												m_Parent = parent;
												m_Prototype = prototype;
												m_DirtyName = m_Prototype.Name;
												// Sample projects start locked. Nothing here
												// recomputes these flags if IsSample changes later,
												// because the IsSample case in
												// Prototype_PropertyChanged only re-raises the
												// property.
												m_CanChangeName = !m_Prototype.IsSample;
												m_NameMaxLength = 32;
												m_DirtyDescription = m_Prototype.Description;
												m_CanChangeDescription = !m_Prototype.IsSample;
												// Limits are 32 characters for the name and 256 for
												// the description; these are exposed for the editors
												// to enforce.
												m_DescriptionMaxLength = 256;
												// Children receive this while the constructor is
												// still running, before m_UngroupedZones is assigned
												// and before the model handler is hooked.
												m_Buildings = new List<DetailsBuildingViewModel>();
												m_IsSelected = m_Prototype == selected;
												foreach (var building in m_Prototype.Buildings)
																m_Buildings.Add(new DetailsBuildingViewModel(this, building, selected));
												// ToList takes a snapshot at construction. Zones
												// that lose their building later are not picked up
												// by this object.
												var list = m_Prototype.Zones.Where(o => o.Building == null).ToList();
												// Zones whose Building is null get their own group;
												// an empty list gives a null group rather than an
												// empty node.
												m_UngroupedZones = ((list.Count == 0) ? null : new DetailsUngroupedZonesViewModel(this, list, selected));
												// The handler is hooked last, so model events raised
												// while the children are being built are not seen
												// here.
												m_Prototype.PropertyChanged += Prototype_PropertyChanged;
												// Both pending fields go through
												// OnDataErrorInfoProperty, which writes legal values
												// straight to the model.
												RegisterDataErrorInfoProperty("DirtyName");
												RegisterDataErrorInfoProperty("DirtyDescription");
								}

								/// <summary>
								/// Saves any legal pending name and description that validation did
								/// not commit, then does the same for each child. Names are
								/// trimmed, and a name that clashes within NameScope is skipped
								/// silently rather than revised.
								/// </summary>
								public void CommitPendingEdits()
								{
												if (!m_IsDisposed)
												{
																// The description is handled on its own, so a legal
																// description is saved even when the pending name
																// fails.
																if (Constraints.IsDescriptionLegal(DirtyDescription))
																				Description = DirtyDescription;
																// Name legality is checked before uniqueness; the
																// uniqueness check uses the trimmed text.
																if (Constraints.Naming.IsLegal(DirtyName, Constraints.Naming.Rule.Project) && m_Prototype.NameScope.IsLegal(m_Prototype.Card, DirtyName.Trim()))
																				Name = DirtyName.Trim();
																// Children are committed even when this project's
																// own name was rejected.
																foreach (DetailsBuildingViewModel building in m_Buildings)
																				building.CommitPendingEdits();
																m_UngroupedZones?.CommitPendingEdits();
												}
								}

								public void Dispose()
								{
												if (!m_IsDisposed)
												{
																// Children are disposed first. m_UngroupedZones is
																// readonly and is not set to null, so UngroupedZones
																// still returns the disposed group afterwards.
																foreach (DetailsBuildingViewModel building in m_Buildings)
																				building.Dispose();
																m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
																m_Buildings.Clear();
																m_UngroupedZones?.Dispose();
																m_IsDisposed = true;
												}
								}

								protected override string OnDataErrorInfoProperty(string name)
								{
												// A null result means there is no error for the
												// property.
												string result = null;
												switch (name)
												{
																case "DirtyName":
																				{
																								// For example, "  Lab " trims to "Lab", which
																								// differs, so "Lab" is assigned and null is returned
																								// here; the follow-up validation then checks "Lab".
																								// Trimming never changes case, so the
																								// case-insensitive comparison only notices removed
																								// whitespace.
																								string text = DirtyName.Trim();
																								// When trimming changes the text, the trimmed value
																								// is assigned and the method returns with no error.
																								// The assignment raises a change that triggers a
																								// fresh validation of the trimmed text.
																								if (!string.Equals(text, DirtyName, StringComparison.InvariantCultureIgnoreCase))
																								{
																												DirtyName = text;
																								}
																								else if (Constraints.Naming.IsLegal(DirtyName, Constraints.Naming.Rule.Project))
																								{
																												// Here DirtyName is already known to be trimmed, so
																												// this uniqueness check sees the same text that
																												// CommitPendingEdits would check.
																												if (!m_Prototype.NameScope.IsLegal(m_Prototype.Card, DirtyName))
																												{
																																// A clashing name is revised against the names
																																// already taken in NameScope. The user then accepts
																																// the suggestion or gets the stored Name back, and
																																// either assignment triggers validation again.
																																string revisedName = Constraints.Naming.Revise(DirtyName, m_Prototype.NameScope.GetIllegalStrings(m_Prototype.Card), true, null, false, Constraints.Naming.Rule.Project);
																																// Any dialog answer other than Yes restores the
																																// stored Name.
																																if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) == DgBoxButtonResult.Yes)
																																				DirtyName = revisedName;
																																else
																																				DirtyName = Name;
																												}
																												else
																												{
																																// Reaching this point means the name is trimmed,
																																// legal under the Project rule and free in
																																// NameScope.
																																Name = DirtyName;
																												}
																								}
																								else
																								{
																												// The message lists the characters the Project rule
																												// disallows, so it reflects that rule and not the
																												// Common rule.
																												result = string.Format(Doc.Text_IllegalName, Constraints.Naming.GetIllegalCharactersInString(Constraints.Naming.Rule.Project));
																								}
																								break;
																				}
																case "DirtyDescription":
																				// The description is not trimmed, unlike the name;
																				// legal text is stored exactly as typed.
																				if (Constraints.IsDescriptionLegal(DirtyDescription))
																								Description = DirtyDescription;
																				else
																								result = Doc.Text_IllegalDescription;
																				break;
												}
												return result;
								}

								private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
								{
												// Events from any sender other than a ProjectBase
												// are ignored.
												ProjectBase source = sender as ProjectBase;
												if (source != null)
												{
																switch (args.PropertyName)
																{
																				case "Name":
																								RaisePropertyChangedEvent("Name");
																								// Reloading DirtyName from the model discards any
																								// uncommitted edit, so external renames win.
																								DirtyName = source.Name;
																								break;
																				case "Description":
																								RaisePropertyChangedEvent("Description");
																								DirtyDescription = source.Description;
																								break;
																				// Each time property raises both its raw DateTime
																				// and its formatted *Info string, so both kinds of
																				// binding refresh.
																				case "CreationTime":
																								RaisePropertyChangedEvent("CreationTime");
																								RaisePropertyChangedEvent("CreationTimeInfo");
																								break;
																				case "ChangingTime":
																								RaisePropertyChangedEvent("ChangingTime");
																								RaisePropertyChangedEvent("ChangingTimeInfo");
																								break;
																				case "LastOpeningTime":
																								RaisePropertyChangedEvent("LastOpeningTime");
																								RaisePropertyChangedEvent("LastOpeningTimeInfo");
																								break;
																				// Only IsSample is re-raised; CanChangeName and
																				// CanChangeDescription keep the values set in the
																				// constructor.
																				case "IsSample":
																								RaisePropertyChangedEvent("IsSample");
																								break;
																				// FilePath is passed straight through from the
																				// model, and nothing in this class depends on it.
																				case "FilePath":
																								RaisePropertyChangedEvent("FilePath");
																								break;
																}
												}
								}
				}
}
