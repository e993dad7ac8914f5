/*
 * Lets the player drag pieces from a store onto an editor grid and turn them to fit their
 * neighbours. Left-clicking a store item clones it and drags the clone, while left-clicking a
 * placed item picks it off the grid. Releasing the button hands the item to grid.OnDrop. While
 * dragging, Update follows the mouse on a plane at the item's depth and tints the item whenever
 * grid.TestDrop rejects the spot. Right-dragging picks an orientation from the mouse angle and
 * searches outward for one that ValidateOrientation accepts. GetDockType maps a grid offset back
 * to one of the eight side fields.
 */
using UnityEngine;

public class EditorItem : MonoBehaviour {
	public DockInfo.Type topLeft;
	public DockInfo.Type top;
	public DockInfo.Type topRight;
	public DockInfo.Type right;
	public DockInfo.Type bottomRight;
	public DockInfo.Type bottom;
	public DockInfo.Type bottomLeft;
	public DockInfo.Type left;

	public MirrorAxis mirrorAxis;

	public float dragAndRotateAngleOffset = 0;
	public bool useAlternateOrientationTable;

	public int favoriteOrientation;

	public EditorGrid grid;

	public bool lockRotation = false;

	public Material draggedMaterial;

	public bool inStore = true;

	public IntVector2 slotCoords = IntVector2.invalid;

	public bool needsStitches = true;

	/// <summary>
	/// Set on a store clone in OnMouseDown or on a picked item, and cleared only by OnDrop.
	/// </summary>
	bool dragged;

	bool dragAndRotate;

	GameObject rotateUI;

	EditorItem duplicatedItem;

	/// <summary>
	/// Index into whichever orientation table useAlternateOrientationTable selects. It changes only
	/// through SetOrientation, which keeps it in step with the scale and rotation.
	/// </summary>
	int orientationIndex;

	Renderer subRenderer;

	Material[] startMaterials;
	Material[] draggedMaterials;

	/// <summary>
	/// When both a child renderer and a draggedMaterial exist, keeps the starting materials and
	/// builds an array of the same length with every slot set to draggedMaterial. Otherwise both
	/// arrays stay null and no tinting happens.
	/// </summary>
	void Start() {
		subRenderer = GetComponentInChildren<Renderer>();
		if(subRenderer != null && draggedMaterial != null) {
			startMaterials = subRenderer.materials;
			draggedMaterials = subRenderer.materials;
			for(int i = 0; i < subRenderer.materials.Length; i++) {
				draggedMaterials[i] = draggedMaterial;
			}
		}
	}

	void Update() {
		Vector3 newMousePosition = Vector3.zero;

		if(dragged || dragAndRotate) {
			Vector3 mousePosition = Input.mousePosition;
			Ray ray = Camera.main.ScreenPointToRay(mousePosition);

			// The plane faces along the z axis through the item's own position, so the mouse point
			// lands at the item's depth and a drag never changes z.
			Vector3 normal = -Vector3.forward;
			Plane plane = new Plane(normal, transform.position);

			float dist;
			plane.Raycast(ray, out dist);
			newMousePosition = ray.GetPoint(dist);
		}

		if(dragged) {
			transform.position = newMousePosition;
			// Shows the dragged material while the grid would reject a drop here, and the starting
			// materials once it would accept one.
			if(!grid.TestDrop(this, false)) {
				if(subRenderer != null && draggedMaterials != null) {
					subRenderer.materials = draggedMaterials;
				}
			} else {
				if(subRenderer != null && startMaterials != null) {
					subRenderer.materials = startMaterials;
				}
			}
		}

		// Releasing the right button ends rotation mode from any item, even one that is not under
		// the cursor.
		if(Input.GetMouseButtonUp(1)) {
			dragAndRotate = false;
			Destroy(rotateUI);
		}

		if(dragAndRotate) {
			Vector2 newPosition = new Vector2(newMousePosition.x, newMousePosition.y);

			Vector2 startPosition = new Vector2(transform.position.x, transform.position.y);

			Vector2 dir = newPosition - startPosition;

			float ang = Mathf.Atan2(dir.y, dir.x);                 // get angle in radians
			
			// Negating the angle turns counter-clockwise into clockwise. For example, a mouse
			// straight above the item gives dir (0,1), an angle of pi/2 and -90 degrees, which
			// wraps to 270 with a zero offset.
			float angd = (-ang * Mathf.Rad2Deg + dragAndRotateAngleOffset) % 360.0f;    // convert to degrees
			
			if (angd < 0) {
				angd += 360.0f;          // correct discontinuity
			}
			
			int startOrientationIndex = orientationIndex;

			Orientation[] orientationTable = Orientation.GetTable(useAlternateOrientationTable);

			// Determine the ideal angle
			int pickedOrientation = (int)((angd * orientationTable.Length) / 360.0f);
			// Taking the angle after the modulo keeps it under 360, so for an 8-entry table 270
			// degrees gives int(270*8/360) = 6. The extra modulo keeps the index inside the table.
			pickedOrientation %= orientationTable.Length;

			print("Pick " + pickedOrientation);

			// Try to set it, if succeed skip the loop
			bool succeed = false;
			// With lockRotation set, only table entries whose angle is 0 may be tried.
			if(!lockRotation || orientationTable[pickedOrientation].angle == 0) {
				SetOrientation(pickedOrientation);
				succeed = ValidateOrientation();
			}

			// The search spreads outward from the picked entry, one step each way per pass,
			// wrapping around the table. With entry 6 of 8 it tries 7 and 5, then 0 and 4, and so
			// on.
			int forwardOrientation = (pickedOrientation + 1) % orientationTable.Length;
			int backwardOrientation = (pickedOrientation - 1 + orientationTable.Length) % orientationTable.Length;

			// Caps the search at 99 passes. A break leaves loopCount above zero, so reaching zero
			// means no entry validated and the throw below fires.
			int loopCount = 100;

			while(!succeed && (--loopCount) != 0) {
				if(!lockRotation || orientationTable[forwardOrientation].angle == 0) {
					SetOrientation(forwardOrientation);
					if(ValidateOrientation()) {
						print("Set forward to " + orientationIndex);
						break;
					}
				}
				
				if(!lockRotation || orientationTable[backwardOrientation].angle == 0) {
					SetOrientation(backwardOrientation);
					if(ValidateOrientation()) {
						print("Set backward to " + orientationIndex);
						break;
					}
				}
				
				forwardOrientation = (forwardOrientation + 1) % orientationTable.Length;
				backwardOrientation = (backwardOrientation - 1 + orientationTable.Length) % orientationTable.Length;
			}
			
			if(loopCount == 0) {
				throw new System.Exception("Couldn't loop back to a valid orientation");
			}
			
			// Plays a sound only when the orientation actually ended on a different index.
			if(orientationIndex != startOrientationIndex) {
				grid.PlayRandomSound();
			}
		}
	}

	/// <summary>
	/// Every mouse handler here needs a grid and throws without one. The store item itself never
	/// moves. Its clone is kept out of scene unloading and starts out dragged, and the later
	/// OnMouseUp still arrives at the store item.
	/// </summary>
	void OnMouseDown() {
		if(!grid) {
			throw new System.Exception("No grid set");
		}

		if(inStore) {
			GameObject duplicate = (GameObject)Instantiate(gameObject);
			duplicatedItem = duplicate.GetComponent<EditorItem>();
			duplicatedItem.inStore = false;
			duplicatedItem.dragged = true;
			DontDestroyOnLoad(duplicatedItem);
		} else {
			grid.OnPick(this);
			dragged = true;
		}

		grid.PlayRandomSound();
	}

	/// <summary>
	/// Ends the drag and puts back the original materials after a tint.
	/// </summary>
	void OnDrop() {
		dragged = false;
		if(subRenderer != null && startMaterials != null) {
			subRenderer.materials = startMaterials;
		}
	}

	/// <summary>
	/// A store item drops the clone it spawned and forgets it, so a second release does nothing. A
	/// placed item is dropped only if it was being dragged.
	/// </summary>
	void OnMouseUp() {
		if(!grid) {
			throw new System.Exception("No grid set");
		}

		if(inStore) {
			if(duplicatedItem) {
				grid.OnDrop(duplicatedItem, false);
				duplicatedItem.OnDrop();
				duplicatedItem = null;
			}
		} else if(dragged) {
			grid.OnDrop(this, false);
			OnDrop();
		}
		grid.PlayRandomSound();
	}

	void OnMouseOver() {
		if(!grid) {
			throw new System.Exception("No grid set");
		}

		// A right-click on an item that is not being dragged starts rotation mode. It spawns the
		// rotate prefab at the item's x and y but keeps the prefab's own z.
		if(!dragged && Input.GetMouseButtonDown(1)) {
			dragAndRotate = true;
			rotateUI = (GameObject)Instantiate(grid.rotatePrefab);
			rotateUI.transform.position = new Vector3(transform.position.x, transform.position.y, rotateUI.transform.position.z);
		}
	}

	/// <summary>
	/// Converts an offset in grid space into the item's unturned frame by rotating by minus the
	/// orientation angle and then undoing the mirror. It returns the dock type set on that side.
	/// For instance, an item turned by 90 degrees with no mirror answers a grid offset with the
	/// side that the reverse turn brings that offset back to.
	/// </summary>
	public DockInfo.Type GetDockType(IntVector2 dockOffset) {
		// Invert translation/rotation
		IntVector2 localOffset = new IntVector2(dockOffset.x, dockOffset.y);
		Orientation[] orientationTable = Orientation.GetTable(useAlternateOrientationTable);
		Orientation orient = orientationTable[orientationIndex];
		
		// invert rotation
		localOffset.Rotate(-orient.angle);
		
		// invert mirror
		if(orient.mirrored) {
			// X and Y axes flip the offset only when the orientation is mirrored, and MinusX and
			// MinusY only when it is not. This matches the scale signs that SetOrientation sets.
			switch(mirrorAxis) {
			case MirrorAxis.X:
				localOffset.x = -localOffset.x;
				break;
				
			case MirrorAxis.Y:
				localOffset.y = -localOffset.y;
				break;
			}
		} else {
			switch(mirrorAxis) {
			case MirrorAxis.MinusX:
				localOffset.x = -localOffset.x;
				break;
				
			case MirrorAxis.MinusY:
				localOffset.y = -localOffset.y;
				break;
			}
		}

		DockInfo.Direction dir = DockInfo.GetDirectionFromOffset(localOffset);

		DockInfo.Type type;
		switch(dir) {
		case DockInfo.Direction.TopLeft:
			type = topLeft;
			break;
			
		case DockInfo.Direction.Top:
			type = top;
			break;

		case DockInfo.Direction.TopRight:
			type = topRight;
			break;

		case DockInfo.Direction.Right:
			type = right;
			break;
			
		case DockInfo.Direction.BottomRight:
			type = bottomRight;
			break;

		case DockInfo.Direction.Bottom:
			type = bottom;
			break;
			
		case DockInfo.Direction.BottomLeft:
			type = bottomLeft;
			break;

		case DockInfo.Direction.Left:
			type = left;
			break;

		default:
			// Any offset that GetDirectionFromOffset does not map to one of the eight sides
			// throws.
			throw new System.Exception("Invalid dock offset");
		}

		return type;
	}

	/// <summary>
	/// Sets the scale on the mirror axis to exactly 1 or -1, replacing any other size on that axis.
	/// It then rotates around z by the entry's angle and records the index, so later GetDockType
	/// calls see the same orientation.
	/// </summary>
	void SetOrientation(int index) {
		Orientation[] orientationTable = Orientation.GetTable(useAlternateOrientationTable);
		Orientation orient = orientationTable[index];

		Vector3 scale = transform.localScale;

		switch(mirrorAxis) {
		case MirrorAxis.X:
			scale.x = orient.mirrored ? -1 : 1;
			break;
			
		case MirrorAxis.Y:
			scale.y = orient.mirrored ? -1 : 1;
			break;
			
		case MirrorAxis.MinusX:
			scale.x = orient.mirrored ? 1 : -1;
			break;
		
		case MirrorAxis.MinusY:
			scale.y = orient.mirrored ? 1 : -1;
			break;
		}

		transform.localScale = scale;

		transform.localRotation = Quaternion.AngleAxis(orient.angle, Vector3.forward);

		orientationIndex = index;
	}

	/// <summary>
	/// Checks each DockInfo offset around slotCoords. A Block on either facing side fails at once.
	/// An item with at least one neighbour also needs at least one neighbour where both facing
	/// sides are None, and an item with no neighbours always passes.
	/// </summary>
	bool ValidateOrientation() {
		bool hasDocked = false;
		bool hasDockedSuccessfully = false;
		foreach(IntVector2 offset in DockInfo.offsets) {
			IntVector2 testPos = slotCoords + offset;
			EditorItem other = grid.GetItemFromSlot(testPos);

			if(!other) {
				continue;
			}

			hasDocked = true;
			
			// Check blocks
			if(GetDockType(offset) == DockInfo.Type.Block) {
				return false;
			}
			
			if(other.GetDockType(-offset) == DockInfo.Type.Block) {
				return false;
			}

			if(GetDockType(offset) == DockInfo.Type.None && other.GetDockType(-offset) == DockInfo.Type.None) {
				hasDockedSuccessfully = true;
			}
		}
		
		// Check whether we docked or not
		if(hasDocked && !hasDockedSuccessfully) {
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Tries every table entry once, starting at favoriteOrientation and wrapping around, and skips
	/// turned entries when rotation is locked. If none validates, it puts back the orientation it
	/// started with.
	/// </summary>
	public bool FindValidOrientation(IntVector2 dockOffset) {
		int startOrientationIndex = orientationIndex;

		// Try all orientation
		Orientation[] orientationTable = Orientation.GetTable(useAlternateOrientationTable);

		for(int i = 0; i < orientationTable.Length; i++) {
			int index = (favoriteOrientation + i) % orientationTable.Length;

			if(lockRotation && orientationTable[index].angle != 0) {
				continue;
			}

			SetOrientation(index);
			if(ValidateOrientation()) {
				return true;
			}
		}
		
		SetOrientation(startOrientationIndex);
		return false;
	}
}
