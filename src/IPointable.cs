/*
 * Two one-method interfaces: one acts on a passed GameObject, one on itself.
 */
using UnityEngine;

public interface iBlind
{
    void Blind(GameObject o);
}


public interface IUsable
{
    void Use();
}
