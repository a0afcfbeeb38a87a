/*
 * A RacerData subclass that adds no members of its own.
 */
using UnityEngine;

public class SE_RacerData : RacerData {
}
