/*
 * Keeps a width-by-height grid of placed editor items. A drop turns the item's position into a
 * slot and checks the rules: on the grid, free, and touching a neighbour it can be oriented
 * toward, unless the grid is empty. The item is then snapped and recorded, or destroyed. Picking
 * clears the slot, and both actions play a random clip. The slot array is created by the first
 * TestDrop, so lookups before any drop throw. CreateJointsAndStitches later welds touching items
 * and adds stitches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class EditorGrid : MonoBehaviour {
	public int width = 5;
	public int height = 5;
	public GameObject stitchesHPrefab, stitchesVPrefab;
	public GameObject rotatePrefab;
	public List<AudioClip> blockSoundTable = new List<AudioClip>();

	/// <summary>
	/// Indexed [x, y], null for empty cells; OnDrop fills it and OnPick clears it through the
	/// item's slotCoords.
	/// </summary>
	private EditorItem[,] itemSlots;
	private AudioSource mAudioSource;

	// Use this for initialization
	void Start () {
		mAudioSource = GetComponentInChildren<AudioSource>();
	}
	
	public void PlayRandomSound()
	{
		// Random.value spans 0 to 1 inclusive and is rounded, so with four clips the ends 0 and 3
		// each come up a sixth of the time and 1 and 2 a third.
		int index = Mathf.RoundToInt(UnityEngine.Random.value * (blockSoundTable.Count - 1));
		if (mAudioSource != null) {
			mAudioSource.clip = blockSoundTable[index];
			mAudioSource.Play();
		}
	}

	public void OnPick(EditorItem item) {
		if (item.slotCoords == IntVector2.invalid) {
			throw new System.Exception("No assigned to a grid slot");
		}
		itemSlots[item.slotCoords.x, item.slotCoords.y] = null;
		item.slotCoords = IntVector2.invalid;
		PlayRandomSound();
	}

	bool IsValidSlot(IntVector2 coords) {
		return
			coords.x >= 0 && coords.x < width &&
			coords.y >= 0 && coords.y < height;
	}

	bool IsSlotOccupied(IntVector2 coords) {
		return GetItemFromSlot(coords) != null;
	}

	/// <summary>
	/// Off-grid coordinates give null rather than an error, so neighbour scans at the edges need no
	/// bounds checks.
	/// </summary>
	public EditorItem GetItemFromSlot(IntVector2 coords) {
		if (itemSlots == null) {
			throw new Exception("No item slots");
		}
		if (!IsValidSlot(coords)) {
			return null;
		}
		return itemSlots[coords.x, coords.y];
	}

	int CountItems() {
		int count = 0;
		for (int i = 0; i < width; i++) {
			for (int j = 0; j < height; j++) {
				IntVector2 coords = new IntVector2(i, j);
				if (IsSlotOccupied(coords)) { count++; }
			}
		}
		return count;
	}

	bool HasNeighbors(IntVector2 coords) {
		foreach (IntVector2 offset in DockInfo.offsets) {
			IntVector2 neighborCoords = coords + offset;
			if (IsSlotOccupied(neighborCoords)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only offsets with an occupied neighbour are tried, and the first one for which the item
	/// reports a valid orientation ends the search.
	/// </summary>
	bool FindValidOrientationAmongNeighbors(IntVector2 coords, EditorItem item) {
		foreach (IntVector2 offset in DockInfo.offsets) {
			IntVector2 neighborCoords = coords + offset;
			EditorItem itemAtSlot = GetItemFromSlot(neighborCoords);
			if (itemAtSlot) {
				if (item.FindValidOrientation(offset)) {
					return true;
				}
			}
		}
		return false;
	}

	public bool TestDrop(EditorItem item, bool atCenter = false)
	{
		if (itemSlots == null) {
			itemSlots = new EditorItem[width, height];
		}

		Vector3 itemPos = item.transform.position - transform.position;
		// Position relative to the grid centre is shifted by half the grid and floored: on a
		// 5-wide grid x = -0.3 gives slot 2 and x = -2.6 gives -1, out of grid; atCenter forces
		// (2, 2).
		IntVector2 coords = new IntVector2(
			atCenter ? 2 : (int)Mathf.Floor(itemPos.x + width * 0.5f),
			atCenter ? 2 : (int)Mathf.Floor(itemPos.y + height * 0.5f)
		);
		// Set before validation so OnDrop can read the slot after a successful test.
		item.slotCoords = coords;

		int numExistingItems = CountItems();

		if (!IsValidSlot(coords)) {
			print("Out of grid");
			return false;
		}
		if (IsSlotOccupied(coords)) {
			print ("Already an item here");
			return false;
		}

		// On an empty grid the first item may go anywhere, needing neither a neighbour nor an
		// orientation.
		if (0 < numExistingItems && !HasNeighbors(coords)) {
			print("No neighbor");
			return false;
		}
		if (0 < numExistingItems && !FindValidOrientationAmongNeighbors(coords, item)) {
			print("Couldn't find a valid orientation");
			return false;
		}
		
		// Snaps to the cell centre with z zeroed: slot 0 on a 5-wide grid lands 2 units left of
		// the grid's x.
		item.transform.position = new Vector3(
			transform.position.x + coords.x - width * 0.5f + 0.5f,
			transform.position.y + coords.y - height * 0.5f + 0.5f,
			0);
		return true;
	}

	public void OnDrop(EditorItem item, bool atCenter = false)
	{
		if (!TestDrop(item, atCenter)) {
			// A rejected drop removes the item instead of leaving it loose.
			Destroy(item.gameObject);
			return;
		}

		IntVector2 coords = item.slotCoords;
		itemSlots[coords.x, coords.y] = item;

		PlayRandomSound();
		
		var editorAnimal = GameObject.Find("EditorPersistentAnimal");
		// Placed items are gathered under the object named EditorPersistentAnimal, which must
		// exist when this runs.
		item.gameObject.transform.parent = editorAnimal.transform;
	}

	/// <summary>
	/// Each touching pair is joined once: a cell links only to its right, upper-right, upper and
	/// upper-left neighbours, and the other directions are covered when those cells are visited.
	/// Items need a rigidbody.
	/// </summary>
	public void CreateJointsAndStitches(GameObject animal) {
		for (int i = 0; i < width; i++) {
			for (int j = 0; j < height; j++) {
				if (itemSlots[i,j]) {
					EditorItem item = itemSlots[i,j];
					GameObject gameObj = item.gameObject;

					if (i < width - 1 && itemSlots[i+1,j]) {
						GameObject otherObj = itemSlots[i+1,j].gameObject;
						FixedJoint joint = gameObj.AddComponent<FixedJoint>();
						joint.connectedBody = otherObj.rigidbody;
						// Stitches go only between side-by-side or stacked items that both need
						// them, half a cell toward the neighbour and parented to the left or lower
						// item; diagonal joints get none.
						if (item.needsStitches && itemSlots[i+1, j].needsStitches) {
							GameObject stitches = (GameObject)Instantiate(stitchesVPrefab);
							Vector3 pos = item.transform.position;
							pos.x += 0.5f;
							stitches.transform.position = pos;
							stitches.transform.parent = item.transform;
						}
					}
					if (i < width - 1 && j < height - 1 && itemSlots[i+1,j+1]) {
						GameObject otherObj = itemSlots[i+1,j+1].gameObject;
						FixedJoint joint = gameObj.AddComponent<FixedJoint>();
						joint.connectedBody = otherObj.rigidbody;
					}
					if (j < height - 1 && itemSlots[i,j+1]) {
						GameObject otherObj = itemSlots[i,j+1].gameObject;
						FixedJoint joint = gameObj.AddComponent<FixedJoint>();
						joint.connectedBody = otherObj.rigidbody;
						if (item.needsStitches && itemSlots[i, j+1].needsStitches) {
							GameObject stitches = (GameObject)Instantiate(stitchesHPrefab);
							Vector3 pos = item.transform.position;
							pos.y += 0.5f;
							stitches.transform.position = pos;
							stitches.transform.parent = item.transform;
						}
					}
					if (i > 0 && j < height - 1 && itemSlots[i-1,j+1]) {
						GameObject otherObj = itemSlots[i-1,j+1].gameObject;
						FixedJoint joint = gameObj.AddComponent<FixedJoint>();
						joint.connectedBody = otherObj.rigidbody;
					}
					
				}
			}
		}
	}
}


class Orientation
{
	public int angle;
	public bool mirrored;

	public Orientation(int angle, bool mirrored) {
		this.angle = angle;
		this.mirrored = mirrored;
	}

	static Orientation[] table = new Orientation[]
	{
		new Orientation(0, false),
		new Orientation(315, true),
		new Orientation(315, false),
		new Orientation(270, true),
		new Orientation(270, false),
		new Orientation(225, true),
		new Orientation(225, false),
		new Orientation(180, true),
		new Orientation(180, false),
		new Orientation(135, true),
		new Orientation(135, false),
		new Orientation(90, true),
		new Orientation(90, false),
		new Orientation(45, true),
		new Orientation(45, false),
		new Orientation(0, true)
	};

	static Orientation[] alternateTable = new Orientation[]
	{
		new Orientation(0, false),
		new Orientation(180, true),
		new Orientation(315, false),
		new Orientation(135, true),
		new Orientation(270, false),
		new Orientation(90, true),
		new Orientation(225, false),
		new Orientation(45, true),
		new Orientation(180, false),
		new Orientation(0, true),
		new Orientation(135, false),
		new Orientation(315, true),
		new Orientation(90, false),
		new Orientation(270, true),
		new Orientation(45, false),
		new Orientation(225, true)
	};

	/// <summary>
	/// Both tables hold the same sixteen pairs, each of eight 45-degree steps with and without
	/// mirroring, and share the unmirrored entries at even indices; they differ only in the
	/// mirrored entries at odd indices.
	/// </summary>
	public static Orientation[] GetTable(bool alternate)
	{
		return alternate ? alternateTable : table;
	}

};
