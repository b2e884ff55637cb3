/*
 * Switches every BirdAI in the enemies list into follow mode when ActicateEnemies is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyActivator : MonoBehaviour {
    public List<BirdAI> enemies;
    public void ActicateEnemies() {
        foreach(var enemy in enemies) {
            enemy.SetFollowing(true);
        }
    }
}
