/*
 * A singleton that spawns a crowd of prefab clones at random spots inside the spawn radius. It
 * keeps a list of them so each new wave first destroys the previous one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PersonSpawner : MonoBehaviour
{
    public static PersonSpawner inst;
    public GameObject prefab;
    List<GameObject> people = new List<GameObject>();
    public GameObject parent;

    void Awake() {
        if (inst) {
            Destroy(this);
            return;
        }
        inst = this;

        // The template is deactivated so it never acts itself; each clone is switched on only
        // after it has been placed.
        prefab.SetActive(false);
    }

    public void BringOnTheHorde() {
        WipeEmAllOut();
        int amt = Random.Range(10, 20);
        amt = 20;
        for (int i = 0; i < amt; i++) {
            GameObject spawned = GameObject.Instantiate(prefab, parent.transform);
            // Positions are uniform over a disc around the origin at ground height 0.
            Vector2 spawncirc = Random.insideUnitCircle * Constants.SPAWN_RADIUS;
            Vector3 pos = new Vector3(spawncirc.x, 0, spawncirc.y);
            spawned.transform.position = pos;
            spawned.SetActive(true);
            people.Add(spawned);
        }
    }

    public void WipeEmAllOut() {
        for (int i = 0; i < people.Count; i++) {
            Destroy(people[i]);
        }
        // The list is emptied after destroying so that stale references do not carry into the next
        // wave.
        people.Clear();
    }
}
