/*
 * Keeps at most one context active. Every activation, whether by index, at random or direct, first
 * deactivates the current context and then activates and records the new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class csContexts : csComponent {

	public List<csContext> _contexts = new List<csContext>();
	csContext _contextCurrent;

	public void
	ActivateRandomContext() {
		if (this._contexts != null && this._contexts.Count > 0) {
			// Random.Range with int bounds excludes the upper one, so with 3 contexts the index is
			// 0, 1 or 2.
			this.ActivateContext(Random.Range(0, this._contexts.Count));
		}
	}

	public void
	ActivateContext(int _index) {
		if (this._contexts != null && _index >= 0 && _index < this._contexts.Count) {
			this.ActivateContext(this._contexts[_index]);
		}
	}

	public void
	ActivateContext(csContext _context) {
		this.DeactivateCurrentContext();
		// Passing null still deactivates the current context and leaves none current.
		if (_context) {
			_context.ActivateContext();
			this._contextCurrent = _context;
		}
	}

	public void
	DeactivateCurrentContext() {
		if (this._contextCurrent) {
			this._contextCurrent.DeactivateContext();
			this._contextCurrent = null;
		}
	}

	public csContext
	GetCurrentContext() {
		return this._contextCurrent;
	}
}
