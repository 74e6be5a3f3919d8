/*
 * Serializable records for saving an FSM graph: a comment block's position, title and member node
 * ids, and edges that join named ports of two nodes by guid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.FSM
{
	[Serializable]
	public class CommentBlockData
	{
		public Vector2 position;
		public string title = "Comment Block";
		public List<string> childNodes = new List<string>();
	}

	[Serializable]
	public class EdgeData
	{
		public string inputGuid;
		public string inPortName;

		public string outputGuid;
		public string outPortName;
	}
}
