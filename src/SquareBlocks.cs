/*
 * Pairs a block type and an obstacle type for one square.
 */
using UnityEngine;

public class SquareBlocks {

	public SquareTypes block;
	public SquareTypes obstacle;
}
