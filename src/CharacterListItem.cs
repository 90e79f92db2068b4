/*
 * Fills one row of up to four character cells in the popup's infinite scroll grid. Cell i of row r
 * shows ContentList[r*4 + i + DefaultShowIndex], and cells past the list end are hidden. In any
 * select mode other than "None", the first entry found with characterId 0 while the offset is 0
 * sets DefaultShowIndex to 1. That shifts this cell and every later one forward by one entry.
 */
using System;
using Com.Selreria.Game;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using OneP.InfinityScrollView;
using UnityEngine;

public class CharacterListItem : InfinityBaseItem 
{
	public CharacterPopup Character_Popup;
	public CharacterListPrefab[] Items;

	public override void Reload(InfinityScrollView _infinity, int _index)
	{
		base.Reload (_infinity, _index);
		for (int i = 0; i < Items.Length; i++) {
			// Example: in row 0, if cell 0's entry has id 0, the offset becomes 1 and cell 0 shows
			// ContentList[1] instead.
			if (!Character_Popup.SelectMode.Equals ("None") && Character_Popup.DefaultShowIndex.Equals(0)) {
				if (_index * 4 + i + Character_Popup.DefaultShowIndex < Character_Popup.ContentList.Count
					&& Character_Popup.ContentList [_index * 4 + i + Character_Popup.DefaultShowIndex].characterId.Equals (0)) {
					Character_Popup.DefaultShowIndex = 1;
				}
			}
				
			// The bound is checked with the current offset, so the last cells of the final row
			// hide once the shifted index reaches Count.
			if (_index * 4 + i + Character_Popup.DefaultShowIndex < Character_Popup.ContentList.Count) {
				Items[i].gameObject.SetActive(true);

				Items [i].Character_Popup = Character_Popup;
				Items [i].index = _index*4 + i + Character_Popup.DefaultShowIndex;
				Items [i].Character_Info = Character_Popup.ContentList[_index*4 + i + Character_Popup.DefaultShowIndex];
				Items [i].PrefabInit ();
			} else {
				Items[i].gameObject.SetActive(false);
			}
		}
	}
}
