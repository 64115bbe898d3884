/*
 * Plain data for one spell entry: its type, count, name and sprite.
 */
using UnityEngine;

public class EquipSpellView {

	public enSpellType type;
	public int count;
	public string spellname;
	public string spr;
}
