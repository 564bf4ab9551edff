/*
 * Holds read-only descriptive records: an assembly's title, description, author, version and
 * public GUID, and a term's per-GUID names, type, argument count, description, section and
 * visibility. Every field is set once in a constructor and exposed only through getters. A term
 * keeps its names in a table keyed by GUID and falls back to a default key when a requested name
 * is missing or empty.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using TalviMex.Manager;
using System.Drawing.Drawing2D;
namespace TalviMex.Manager {
	public struct AssemblyInfo {
		private string title;
		private string description;
		private string author;
		private Version version;
		private Guid publicGuid;
		public string Title {
			get {
				return this.title;
			}
		}
		public string Description {
			get {
				return this.description;
			}
		}
		public string Author {
			get {
				return this.author;
			}
		}
		public Version Version {
			get {
				return this.version;
			}
		}
		public Guid PublicGuid {
			get {
				return this.publicGuid;
			}
		}
		/// <summary>
		/// Leaves description and author as empty strings rather than null, so readers of those
		/// properties need no null check.
		/// </summary>
		public AssemblyInfo(string title, Version version, Guid publicGuid) : this(title, string.Empty, string.Empty, version, publicGuid) {
		}
		public AssemblyInfo(string title, string description, string author, Version version, Guid publicGuid) {
			this.title = title;
			this.description = description;
			this.author = author;
			this.version = version;
			this.publicGuid = publicGuid;
		}
	}
	public class TermInfo {
		private Hashtable names;
		private int argumentsCount;
		private Guid defaultNameGuid;
		private TermType type;
		private string description;
		private bool visible;
		private FunctionSection section;
		/// <summary>
		/// The Hashtable indexer returns null for an absent key, so this returns null if the table
		/// passed in lacks the default key.
		/// </summary>
		public string GetName() {
			return (string)this.names[this.defaultNameGuid];
		}
		/// <summary>
		/// A null or empty entry counts as missing; for example, a GUID with no entry, or one
		/// mapped to "", yields GetName() instead.
		/// </summary>
		public string GetName(Guid publicGuid) {
			string text = (string)this.names[publicGuid];
			if (!string.IsNullOrEmpty(text)) {
				return text;
			}
			return this.GetName();
		}
		public int ArgumentsCount {
			get {
				return this.argumentsCount;
			}
		}
		public TermType Type {
			get {
				return this.type;
			}
		}
		public string Description {
			get {
				return this.description;
			}
		}
		public bool Visible {
			get {
				return this.visible;
			}
		}
		public FunctionSection Section {
			get {
				return this.section;
			}
		}
		/// <summary>
		/// The name is stored under the same key recorded as the default, so GetName() finds it and
		/// any other GUID falls back to it.
		/// </summary>
		public TermInfo(string name, TermType type, int argumentsCount, string description, FunctionSection section, bool visible) {
			this.names = new Hashtable();
			this.defaultNameGuid = Guid.Empty;
			this.names.Add(this.defaultNameGuid, name);
			this.type = type;
			this.argumentsCount = argumentsCount;
			this.description = description;
			this.section = section;
			this.visible = visible;
		}
		/// <summary>
		/// The caller's table is kept, not copied, so later changes to it show up in GetName
		/// results.
		/// </summary>
		public TermInfo(Hashtable names, Guid defaultNameGuid, TermType type, int argumentsCount, string description, FunctionSection section, bool visible) {
			this.names = names;
			this.defaultNameGuid = defaultNameGuid;
			this.type = type;
			this.argumentsCount = argumentsCount;
			this.description = description;
			this.section = section;
			this.visible = visible;
		}
	}
}
