/*
 * Holds a public GameController reference and defines no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

    public GameController GameC;
}
