/*
 * Keeps saved copies of the enemy and ship map points so they can be moved back later. Awake
 * clones every transform in enemyMapPositions and shipPositions at its current position and
 * rotation, parents the clones under this object, and stores them in the matching Default arrays
 * at the same indices. ResetPointsToDefaults then copies each clone's position back onto its
 * original. Awake must run before any reset, and the two array shapes must still match when the
 * reset runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class BGSetUpData : MonoBehaviour
{
    public float GroundTargetsScale = 1;
    /// <summary>
    /// Static copy of GroundTargetsScale, set in Awake, so other code can read it without a
    /// reference to this component; if several instances exist, the last one to wake sets it.
    /// </summary>
    public static float ScaleOfGroundTargets;
    public MapPositions[] enemyMapPositions;
    public MapPositions[] shipPositions;
    public MapPositions[] enemyMapPositionsDefault;
    public MapPositions[] shipPositionsDefault;

    private void Awake()
    {
        ScaleOfGroundTargets = GroundTargetsScale;
        enemyMapPositionsDefault = new MapPositions[enemyMapPositions.Length];
        for (int i = 0; i < enemyMapPositions.Length; i++)
        {
            enemyMapPositionsDefault[i] = new MapPositions();
            enemyMapPositionsDefault[i].positions = new List<Transform>();
            for (int j = 0; j < enemyMapPositions[i].positions.Count; j++)
            {
                // Instantiate on a Transform clones its whole GameObject. The clone is a separate
                // object, so later moves of the original leave it at the starting position.
                enemyMapPositionsDefault[i].positions.Add(Instantiate(enemyMapPositions[i].positions[j], enemyMapPositions[i].positions[j].position, enemyMapPositions[i].positions[j].rotation, transform));
            }
        }
        shipPositionsDefault = new MapPositions[shipPositions.Length];
        for (int i = 0; i < shipPositions.Length; i++)
        {
            shipPositionsDefault[i] = new MapPositions();
            shipPositionsDefault[i].positions = new List<Transform>();
            for (int j = 0; j < shipPositions[i].positions.Count; j++)
            {
                shipPositionsDefault[i].positions.Add(Instantiate(shipPositions[i].positions[j], shipPositions[i].positions[j].position, shipPositions[i].positions[j].rotation,transform));
            }
        }
    }
    /// <summary>
    /// Restores positions only; rotations are not touched. Indices are matched one to one, so a
    /// positions list that has grown since Awake runs past the end of its default list.
    /// </summary>
    public void ResetPointsToDefaults()
    {
        for (int i = 0; i < enemyMapPositions.Length; i++)
        {
            for (int j = 0; j < enemyMapPositions[i].positions.Count; j++)
            {
                enemyMapPositions[i].positions[j].position = enemyMapPositionsDefault[i].positions[j].position;
            }
        }
        for (int i = 0; i < shipPositions.Length; i++)
        {
            for (int j = 0; j < shipPositions[i].positions.Count; j++)
            {
                shipPositions[i].positions[j].position = shipPositionsDefault[i].positions[j].position;
            }
        }
    }
}
