/*
 * Groups one play setting: a list of spells, an opponent and a difficulty value. ActivateContext
 * enables each listed spell, shows the game object, then resets the opponent and the player.
 * DeactivateContext disables the spells and hides the object, but resets nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class csContext : csComponent {

	public csOpponent _opponent;
	csPlayer _player;
	public float _difficulty = 1f;
	public List<csSpell> _spells = new List<csSpell>();

	csPlayer _Player {
		get {
			// Looks the player up through csClassFetcher on first use and reuses the cached
			// reference afterwards.
			return this._player ?? (this._player = csClassFetcher<csPlayer>.GetInstance());
		}
	}

	public void
	ActivateContext() {
		if (this._spells != null) {
			foreach (var i in this._spells) {
				if (i) {
					i.ActivateSpell();
				}
			}
		}
		if (this.gameObject) {
			this.gameObject.SetActive(true);
		}
		if (this._opponent) {
			this._opponent.Reset();
		}
		if (this._Player) {
			this._Player.Reset();
		}
	}

	public void
	DeactivateContext() {
		if (this._spells != null) {
			foreach (var i in this._spells) {
				if (i) {
					i.DeactivateSpell();
				}
			}
		}
		if (this.gameObject) {
			this.gameObject.SetActive(false);
		}
	}
	
	public float
	GetDifficulty() {
		return this._difficulty;
	}
}
