/*
 * Contract for planets that can start their effect alone or on a given GameObject.
 */
using UnityEngine;
public interface IAbstractPlanet
{
    void StartPlanetEffect();

    void StartPlanetEffectGameObject(GameObject g);
}
