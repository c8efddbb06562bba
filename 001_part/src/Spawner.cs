/*
 * Builds the play area at start: a square fence ring with a gate on a random side, then a Size by
 * Size grid of random prefabs and trees with the grave placed near the gate. FenceSpawner must run
 * first, because the grave position comes from GatePosition. The spawned grave and the ClueNote
 * renderers are shared through static fields, and Optimizer then shows or hides cells and fence
 * pieces by their distance from the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class Spawner : MonoBehaviour
{
	/// <summary>
	/// Cell (j, i) sits at X = StartPosition.x + Spacing * j and Z = StartPosition.z + Spacing * i.
	/// </summary>
	public Vector3 StartPosition = Vector3.zero;
	public float Spacing = 19;
	public int Size = 24;
	public Transform[] Prefabs;
	public Transform[] Trees;
	/// <summary>
	/// Cells left empty, matched as (X index, Z index).
	/// </summary>
	public List<Vector2> ExcludedCells = new List<Vector2>();
	public Vector2 TimmysGravePosition;
	public Transform TimmysGrave;
	[NonSerialized]
	public static Transform SpawnedTimmysGrave;
	[NonSerialized]
	public static MeshRenderer[] AllNotes;

	[NonSerialized]
	public GameObject[,] Cells;
	/// <summary>
	/// Holds FenceCount pieces per side in order: far Z side, near Z side, low X side, high X side.
	/// </summary>
	public GameObject[] Fences;

	public Transform Timmy;
	public Vector3 FenceStartPosition = Vector3.zero;
	public float FenceSize = 40;

	/// <summary>
	/// Gate slot as (Z piece index, X piece index).
	/// </summary>
	public Vector2 GatePosition;

	public Transform FencePrefab;
	public Transform GatePrefab;

	private int FenceCount;

	public virtual void Start()
	{
		Timmy = GameObject.FindWithTag("Player").transform;

		FenceSpawner();

		float temp = TimmysGravePosition.x;
		TimmysGravePosition.x = TimmysGravePosition.y;
		TimmysGravePosition.y = temp;

		int[] SignArray = new int[] {-1, 1};
		// The integer Random.Range excludes its upper bound, so each offset is 4 to 9 cells in a
		// random direction.
		int OffsetX = UnityEngine.Random.Range(4, 10) * SignArray[UnityEngine.Random.Range(0, 2)];
		int OffsetY = UnityEngine.Random.Range(4, 10) * SignArray[UnityEngine.Random.Range(0, 2)];

		// Converts the gate to cells with 40 / 19 ≈ 2.105: a gate at (5, 0) with offsets +6 and -7
		// gives (16.5, -7).
		TimmysGravePosition = new Vector2(GatePosition.x * ((FenceSize / Spacing)) + OffsetX, GatePosition.y * ((FenceSize / Spacing)) + OffsetY);
		// Clamping and flooring turn the example into (16, 0); whole numbers let the comparison
		// below match.
		TimmysGravePosition = new Vector2(Mathf.Floor(Mathf.Clamp(TimmysGravePosition.x, 0, Size - 1)), Mathf.Floor(Mathf.Clamp(TimmysGravePosition.y, 0, Size - 1)));

		Cells = new GameObject[Size, Size];

		for (int i = 0; i < Size; i++)
		{
			for (int j = 0; j < Size; j++)
			{
				// The grave is checked first, so its cell is never empty or excluded.
				if (j == TimmysGravePosition.y && i == TimmysGravePosition.x)
				{
					Cells[j, i] = ((Transform) Instantiate(TimmysGrave, new Vector3(StartPosition.x + Spacing * j, TimmysGrave.position.y, StartPosition.z + Spacing * i), TimmysGrave.rotation)).gameObject;
					SpawnedTimmysGrave = Cells[j, i].transform;
					continue;
				}
				// About 5% of cells stay null by skipping this branch.
				if (UnityEngine.Random.value > 0.05f)
				{
					if (ExcludedCells.Contains(new Vector2(j, i)))
					{
						Cells[j, i] = null;
						continue;
					}
					Transform Prehab;
					if (UnityEngine.Random.value < 0.1f)
					{
						Prehab = Trees[UnityEngine.Random.Range(0, Trees.Length)];
						Cells[j, i] = ((Transform)Instantiate(Prehab, new Vector3(StartPosition.x + Spacing * j, StartPosition.y, StartPosition.z + Spacing * i), Prehab.rotation)).gameObject;
						continue;
					}
					Prehab = Prefabs[UnityEngine.Random.Range(0, Prefabs.Length)];
					Cells[j, i] = ((Transform) Instantiate(Prehab, new Vector3(StartPosition.x + Spacing * j, StartPosition.y, StartPosition.z + Spacing * i), Prehab.rotation)).gameObject;
				}
			}
		}

		// Runs after the grid is built, so notes inside spawned prefabs are found too; each note
		// needs a MeshRenderer for this cast.
		GameObject[] Notes = GameObject.FindGameObjectsWithTag("ClueNote");
		AllNotes = new MeshRenderer[Notes.Length];
		for (int i = 0; i < Notes.Length; i++) AllNotes[i] = (MeshRenderer) Notes[i].renderer;

		StartCoroutine(Optimizer());
	}

	public virtual void FenceSpawner()
	{
		// Defaults give 19 / 40 * 24 + 1 = 12.4, truncated to 12 pieces per side.
		FenceCount = (int) (Spacing / FenceSize  *  Size + 1);
		int Position = UnityEngine.Random.Range(0, 4);
		// The upper bound is excluded, so with 12 pieces the gate lands on piece 3 to 8, at least
		// three pieces from either corner.
		int Axis = UnityEngine.Random.Range(3, FenceCount - 3);

		// Position picks the side: 0 far Z, 1 near Z, 2 low X, 3 high X.
		if (Position == 0) GatePosition = new Vector2(FenceCount - 1, Axis);
		else if (Position == 1) GatePosition = new Vector2(0, Axis);
		else if (Position == 2) GatePosition = new Vector2(Axis, 0);
		else if (Position == 3) GatePosition = new Vector2(Axis, FenceCount - 1);
		// Half a piece: with defaults, all four sides sit at -20 and +460 from FenceStartPosition.
		int fenceBase = (int) (FenceSize / 2);

		Fences = new GameObject[FenceCount * 4];
		for (int i = 0; i < FenceCount; i++)
		{
			if (Position == 0 && GatePosition == new Vector2(FenceCount - 1, i))
				Fences[i] = ((Transform) Instantiate(GatePrefab, new Vector3(FenceStartPosition.x + FenceSize * i, GatePrefab.position.y, FenceStartPosition.z - fenceBase + FenceSize * FenceCount), Quaternion.identity)).gameObject;
			else
				Fences[i] = ((Transform) Instantiate(FencePrefab, new Vector3(FenceStartPosition.x + FenceSize * i, FenceStartPosition.y, FenceStartPosition.z - fenceBase + FenceSize * FenceCount), Quaternion.identity)).gameObject;
		}
		// The quaternion (0, 1, 0, 0) turns the near-side pieces 180 degrees about Y.
		for (int i = 0; i < FenceCount; i++)
		{
			if (Position == 1 && GatePosition == new Vector2(0, i))
				Fences[FenceCount + i] = ((Transform)Instantiate(GatePrefab, new Vector3(FenceStartPosition.x + FenceSize * i, GatePrefab.position.y, FenceStartPosition.z - fenceBase),  new Quaternion(0, 1, 0, 0))).gameObject;
			else
				Fences[FenceCount + i] = ((Transform)Instantiate(FencePrefab, new Vector3(FenceStartPosition.x + FenceSize * i, FenceStartPosition.y, FenceStartPosition.z - fenceBase), new Quaternion (0, 1, 0, 0))).gameObject;
		}
		Quaternion LeftRotation = Quaternion.Euler(0, -90, 0);
		for (int i = 0; i < FenceCount; i++)
		{
			if (Position == 2 && GatePosition == new Vector2(i, 0))
				Fences[2 * FenceCount + i] = ((Transform)Instantiate(GatePrefab, new Vector3(FenceStartPosition.x - fenceBase, GatePrefab.position.y, FenceStartPosition.z + FenceSize * i), LeftRotation)).gameObject;
			else
				Fences[2 * FenceCount + i] = ((Transform)Instantiate(FencePrefab, new Vector3(FenceStartPosition.x - fenceBase, FenceStartPosition.y, FenceStartPosition.z + FenceSize * i), LeftRotation)).gameObject;
		}
		Quaternion RightRotation = Quaternion.Euler(0, 90, 0);
		for (int i = 0; i < FenceCount; i++)
		{
			if (Position == 3 && GatePosition == new Vector2(i, FenceCount - 1))
				Fences[3 * FenceCount + i] = ((Transform)Instantiate(GatePrefab, new Vector3(FenceStartPosition.x + FenceSize * FenceCount - fenceBase, GatePrefab.position.y, FenceStartPosition.z + FenceSize * i), RightRotation)).gameObject;
			else
				Fences[3 * FenceCount + i] = ((Transform)Instantiate(FencePrefab, new Vector3(FenceStartPosition.x + FenceSize * FenceCount - fenceBase, FenceStartPosition.y, FenceStartPosition.z + FenceSize * i), RightRotation)).gameObject;
		}
	}

	public virtual IEnumerator Optimizer()
	{
		// Every cell starts, and each ClueNote waits its three frames, before the first sweep.
		for (int f = 0; f < 4; f++) yield return null;
		while (true)
		{
			float dist = 0f;
			for (int i = 0; i < Size; i++)
			{
				for (int j = 0; j < Size; j++)
				{
					GameObject GO = Cells[j, i];
					// Unity objects test false when null or destroyed.
					if (!GO) continue;
					dist = Vector3.Distance(GO.transform.position, Timmy.position);
					// SetActive is called only when the state must change.
					if (dist > 70 && GO.activeSelf) GO.SetActive(false);
					else if (dist <= 70 && !GO.activeSelf) GO.SetActive(true);
				}
				// A plain number waits one frame, so each row gets its own frame.
				yield return 4;
			}
			yield return 8;
			for (int i = 0; i < FenceCount * 4; i++)
			{
				GameObject FenceGO = Fences[i];
				dist = Vector3.Distance(FenceGO.transform.position, Timmy.position);
				if (dist > 70 && FenceGO.activeSelf) FenceGO.SetActive(false);
				else if (dist <= 70 && !FenceGO.activeSelf) FenceGO.SetActive(true);
			}
			yield return 8;
		}
	}
}
