/*
 * A Gamelogic subclass that adds no members of its own.
 */
using UnityEngine;

public class InfiniteGamelogic : Gamelogic
{


}
