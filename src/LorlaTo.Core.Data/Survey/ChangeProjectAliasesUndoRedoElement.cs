using System;
using System.Collections.ObjectModel;
using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling.Restoration;
using LorlaTo.Base.Entities;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Survey;

namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Provides 'change project aliases' undo redo.
	/// </summary>
	[System.Diagnostics.DebuggerDisplayAttribute("{GetDebuggerDisplay(),nq}")]
	public class ChangeProjectAliasesUndoRedoElement
		: IUndoRedoElement
	{
		#region Disposable data members.

		/// <summary>
		/// Whether disposed or not.
		/// </summary>
		private bool m_IsDisposed;

		/// <summary>
		/// Parent project.
		/// </summary>
		private Project m_Project;

		/// <summary>
		/// Changed aliases with origin and target values.
		/// </summary>
		private System.Collections.Generic.Dictionary<Mac, OriginTargetPair<string>> m_Aliases;

		#endregion

		/// <summary>
		/// Constructs the instance.
		/// </summary>
		/// <param name="project">Parent project (must not be null).</param>
		/// <param name="values">Changed aliases, provided by <see cref="Project.AliasStorageDefault"/>.</param>
		public ChangeProjectAliasesUndoRedoElement(Project project, ReadOnlyDictionary<Mac, string> values)
		{
			// Both arguments are checked before any field is assigned, so a failed construction
			// leaves no partly built element.
			if (project == null)
			{
				throw new global::BaseFramework.Core.Exceptions.ParameterException("project", project);
			}
			if (values == null)
			{
				throw new global::BaseFramework.Core.Exceptions.ParameterException("values", values);
			}
			this.m_Project = project;
			// Each alias starts with a null origin, and Do fills it in. Undo before the first Do
			// would therefore write null for every key.
			this.m_Aliases = new System.Collections.Generic.Dictionary<Mac, OriginTargetPair<string>>(values.Count);
			foreach (System.Collections.Generic.KeyValuePair<Mac, string> kv in values)
			{
				// Duplicate keys cannot arrive here, because the source is a dictionary. Add would
				// throw if they did.
				this.m_Aliases.Add(kv.Key, new OriginTargetPair<string>(null, kv.Value));
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Releases all resources.
		/// </summary>
		public void Dispose()
		{
			if (!this.m_IsDisposed)
			{
				this.m_IsDisposed = true;
				this.m_Project = null;
				this.m_Aliases = null;
			}
		}

		#endregion

		#region IUndoRedoElement Members

		/// <summary>
		/// Does a restoration.
		/// </summary>
		public void Do()
		{
			if (this.m_IsDisposed)
			{
				throw new System.ObjectDisposedException("ChangeProjectAliasesUndoRedoElement");
			}
			foreach (System.Collections.Generic.KeyValuePair<Mac, OriginTargetPair<string>> element in this.m_Aliases)
			{
				// The origin is read at Do time rather than at construction, so Undo restores
				// whatever alias was current just before the latest Do.
				element.Value.Origin = this.m_Project.AliasStorageDefault.Get(element.Key);
				// Reading and writing happen key by key. Each key appears once, so reading a key
				// never sees a value written earlier in the same loop.
				this.m_Project.AliasStorageDefault.Set(element.Key, element.Value.Target);
			}
		}

		/// <summary>
		/// Undoes a restoration.
		/// </summary>
		public void Undo()
		{
			if (this.m_IsDisposed)
			{
				throw new System.ObjectDisposedException("ChangeProjectAliasesUndoRedoElement");
			}
			foreach (System.Collections.Generic.KeyValuePair<Mac, OriginTargetPair<string>> element in this.m_Aliases)
			{
				// Undo only writes the origins captured by the most recent Do. It does not read
				// the storage first.
				this.m_Project.AliasStorageDefault.Set(element.Key, element.Value.Origin);
			}
		}

		#endregion

		/// <summary>
		/// Provides a debug info.
		/// </summary>
		/// <returns>Debug output.</returns>
		private string GetDebuggerDisplay()
		{
			// After Dispose the alias map is null, so the count is read only while the element is
			// not disposed.
			return string.Concat
			(
				"ChangeProjectAliasesUndoRedoElement",
				": ",
				this.m_IsDisposed ? "Disposed" : string.Format("{0} value(s)", this.m_Aliases.Count)
			);
		}
	}
}
