/*
 * Sorts UserCharacter entries ascending by characterName using the string's default CompareTo.
 */
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.MessageSet;

public class CompareNameAsc : IComparer<UserCharacter>
{
    public int Compare(UserCharacter a, UserCharacter b)
    {
        return a.characterName.CompareTo(b.characterName);
    }
}
