/*
 * Sorts UserCharacter entries oldest first by comparing their getDate values.
 */
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.MessageSet;

public class CompareGetAsc : IComparer<UserCharacter>
{
    public int Compare(UserCharacter a, UserCharacter b)
    {
        return a.getDate.CompareTo(b.getDate);
    }
}
