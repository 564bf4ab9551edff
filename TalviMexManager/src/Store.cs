using System;
using System.Collections;
namespace TalviMex.Manager {
	/// <summary>
	/// The definitions in force: each name maps to its value as postfix terms.
	/// </summary>
	public class Store {
		private Hashtable definitions = new Hashtable();
		/// <summary>
		/// A new definition of a name replaces the old one.
		/// </summary>
		public void AddDefinition(string name, Term[] value, string description) {
			this.definitions[name] = value;
		}
		/// <summary>
		/// The value of a name, or null when the name is not defined.
		/// </summary>
		public Term[] GetDefinition(string name) {
			return (Term[])this.definitions[name];
		}
	}
}
