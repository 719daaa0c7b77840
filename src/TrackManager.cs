/*
 * Stores the turn points where the snake changed direction and gives each body node the new move
 * offset when it reaches one. Add queues a turn. UpdateMovement matches a node's position against
 * the queued turns, applies the first match, and removes that turn once the node at index
 * NodeCount - 1 has passed it. UpdateSpeed enlarges the offsets of all queued turns.
 */
using UnityEngine;
using System.Collections.Generic;


public class TrackManager {

    [System.Serializable]
    public class Turn {

        public Vector3 position;
        public int refCount;
        public Vector3 offset;


        public Turn(Vector3 _position, Vector3 _offset) {
            position = _position;
            refCount = 0;
            offset = _offset;
        }
        public void SetRefCount(int val) {
            refCount = val;
        }
		public void UpdateSpeed(float addSpeed) {

			// Grows each nonzero horizontal component away from zero. For example, offset (-0.1,
			// 0, 0.2) with addSpeed 0.05 becomes (-0.15, 0, 0.25). Zero components and y stay
			// unchanged.
			if (offset.x > 0) {
				offset.x += addSpeed;
            }
			else if (offset.x < 0) {
				offset.x -= addSpeed;
			}

			if (offset.z > 0) {
				offset.z += addSpeed;
			} else if (offset.z < 0) {
				offset.z -= addSpeed;
			}
		}

    }

    #region member
    private NodeManager nm;
    public List<Turn> track = new List<Turn>();
    #endregion

    public TrackManager(NodeManager nm) {
        this.nm = nm;
    }

    #region method
    public static int count = 0;

    public void Add(Vector3 position, Vector3 offset) {
        track.Add(new Turn(position, offset));
    }

    public bool UpdateMovement(GameObject nd, int index) {

        // Returns false only for objects tagged neither Node nor Head. A tagged node that hits no
        // turn still returns true.
        if (!(nd.CompareTag("Node") || (nd.CompareTag("Head")))) {
            return false;
        }

        for (int i = 0; i < track.Count; ++i) {
            Turn turn = track[i];

            // A squared distance below 0.001 means the node is within about 0.0316 units of the
            // turn.
            bool hitTurn = (nd.transform.position - turn.position).sqrMagnitude < 0.001;
            if (hitTurn) {

                Node node = nd.GetComponent<Node>();

                node.SetMoveOffset(turn.offset); // 通知本節點應該往哪裡移動

                // refCount is overwritten with the node's index, not incremented.
                turn.SetRefCount(index);


                // The turn is dropped when the node with index NodeCount - 1 reaches it. The break
                // right after keeps the RemoveAt shift from affecting the loop.
                if (turn.refCount == nm.NodeCount() - 1) {
                    track.RemoveAt(i);
                }

                break;
            }

        }

        return true;
    }


	public void UpdateSpeed(float addSpeed) {

		track.ForEach(turn => turn.UpdateSpeed(addSpeed));

	}

    #endregion
}
