/*
 * Sorts UserCharacter entries ascending by characterLevel, lowest level first.
 */
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.MessageSet;

public class CompareLevelAsc : IComparer<UserCharacter>
{
    public int Compare(UserCharacter a, UserCharacter b)
    {
        return a.characterLevel.CompareTo(b.characterLevel);
    }
}
