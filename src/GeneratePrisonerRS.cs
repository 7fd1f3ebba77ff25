/*
 * Carries only an enemy count, which the level scene sets to 3.
 */
using UnityEngine;

public class GeneratePrisonerRS : MonoBehaviour
{
	public int no_enemies;
}
