/*
 * Declares an empty subclass of Singleton<GameControllerSingleton> with no members of its own.
 */
using UnityEngine;

public class GameControllerSingleton : Singleton<GameControllerSingleton>
{
}
