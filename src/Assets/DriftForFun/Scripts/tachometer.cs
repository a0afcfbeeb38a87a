/*
 * Adds nothing, so this is the same needle as speedometer, turned to angle.
 */
using UnityEngine;

public class tachometer : speedometer {
}
