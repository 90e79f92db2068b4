/*
 * Orders Achievement objects by ascending achievementId when passed as a comparer, for example to
 * List.Sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Com.Selreria.Game.MessageSet;

public class CompareAsc : IComparer<Achievement>
{
	public int Compare(Achievement a, Achievement b){
		return a.achievementId.CompareTo (b.achievementId);
	}
}
