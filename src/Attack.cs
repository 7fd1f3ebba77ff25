/*
 * Holds no code; only its enabled flag is read, by the tests.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
}
