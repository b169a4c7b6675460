/*
 * Keeps items in comparer order in a level-balanced binary tree whose nodes also store subtree
 * size (weight). This lets IndexOf, GetNodeAt and GetIndex work by position in logarithmic time.
 * Insert and Delete relink nodes and then walk parent links to the root, rotating with Skew and
 * Split and recomputing weights on the way. A shared sentinel stands in for every missing child,
 * and _version is bumped on each change so running enumerators fail. Add returns the node itself,
 * which Changed, GetIndex and Remove(Node) accept later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

// ReSharper disable InconsistentNaming

namespace BRIRETO.Collections.Tree {
	/// <summary>
	/// Based on C5 AVL sorted array tree implementation but with node skewing and node creation/deleting optimisations
	/// 
	/// SortedArray performance varies based on comparer used and on ratio of adds, removes and enumerations
	/// Only use this class if tree was created via add/remove operations rarely and IndexOf or ByIndex query use is greater than 60% of all operations
	/// </summary>
	public class SortedTree<T> : IEnumerable<T> {
		/// <summary>
		/// Defaults to Comparer&lt;T&gt;.Default; the comparer constructors replace it after this()
		/// has built the sentinel.
		/// </summary>
		public readonly IComparer<T>
			Comparer = System.Collections.Generic.Comparer<T>.Default;

		private Node _root;
		/// <summary>
		/// The sentinel is the tree's only leaf marker, with level 0 and weight 0. An empty tree
		/// has _root equal to it, so Count reads 0.
		/// </summary>
		private readonly Node _sentinel;

		/// <summary>
		/// Incremented by Clear, Insert and Delete; enumerators compare it against the value
		/// captured at their creation.
		/// </summary>
		private int _version;

		

		public SortedTree(IComparer<T> comparer, IEnumerable<T> items) : this() {
			Comparer = comparer;
			AddRange(items);
		}
		
		public SortedTree(IComparer<T> comparer) : this() {
			Comparer = comparer;
		}
		
		public SortedTree() {
			_root = _sentinel = new Node();
		}

		public void Clear() {
			_root = _sentinel;
			_version++;
		}

		/// <summary>
		/// Rotates right when the left child sits on the same level as node, and leaves node
		/// referring to the new subtree top. When updateParent is false, the caller passes a child
		/// field by ref, so assigning node already rewires that link.
		/// </summary>
		private void Skew(ref Node node, bool updateParent) {
			// code improvement is done according to following knowledge:
			// We should increment weights only if node has level increased
			// AND on insert, if we moved up to higher level, this is because it had lower level already
			if (node.level == node.left.level) // since we on insertion
				if (node != _sentinel) {
					// The sentinel's left is itself at equal level, so the guard above is what
					// stops it being rotated. The parent link and side are captured before the
					// rotation changes them.
					var parent      = node.parent;
					var parentIsLeft = parent != null && ReferenceEquals(parent.left, node);
					var D           = node.left;

					node.left   = D.right;     // 1
					// The demoted node's weight must be recomputed before D's, because D's weight
					// now includes it.
					node.weight = node.left.weight + node.right.weight + 1;

					if (D.right != _sentinel) {
						D.right.parent = node; // 2
					}

					if (D != _sentinel) {
						D.parent = node.parent;
					}

					D.right = node; // 3
					D.weight = D.left.weight + D.right.weight + 1;

					if (node != _sentinel) {
						node.parent = D; // 4
					}

					if (updateParent) {
						if (parent == null) {
							_root = D;
						} else if (parentIsLeft) {
							parent.left = D;
						} else {
							parent.right = D;
						}
					}

					// update parent because of rotation
					node = D;
				}
		}

		/// <summary>
		/// Rotates left when the right-right grandchild is on node's level, then raises the
		/// promoted child one level. Like Skew, it returns the new top through node.
		/// </summary>
		private void Split(ref Node node, bool updateParent) {
			// code improvement is done according to following knowledge:
			// level(node) >= level(node.right)
			// level(node) >= level(node.right.right)
			// otherwise, a higher node becomes a child of a lower node, and a node increases its level by more than one
			// so, after rotation we need only to change values of node.level to next level, without any multiplications
			if (node.right.right.level == node.level) // since we on insertion
				if (node != _sentinel) {
					var parent      = node.parent;
					var parentIsLeft = parent != null && ReferenceEquals(parent.left, node);
					var R           = node.right;

					node.right  = R.left; // 1
					node.weight = node.left.weight + node.right.weight + 1;

					if (R.left != _sentinel) {
						R.left.parent = node; // 2
					}

					if (R != _sentinel) {
						R.parent = node.parent;
					}

					R.left = node; // 3
					R.weight = R.left.weight + R.right.weight + 1;

					if (node != _sentinel) {
						node.parent = R; // 4
					}

					// update parent because of rotation
					node = R;
					// Only the promoted child gains a level; the demoted node keeps its own.
					node
						.level++; // 5. this is an exception. it was done in the original algorithm in all 4* operations. But only one "level" field increase leads to higher nodes in the tree.

					if (updateParent) {
						if (parent == null) {
							_root = R;
						} else if (parentIsLeft) {
							parent.left = R;
						} else {
							parent.right = R;
						}
					}

					// update parent because of rotation
					node = R;
				}
		}

		public int Count => _root.weight;

		// method created to handle repeatableoperations AND be optimized for insertion without skew&split
		// return a node that was inserted
		private Node Insert(Node newNode, out int ind) {
			var    node      = _root;
			Node parentOfNode = null;

			var parentIsLeft = false;
			ind = 0;


			// doing top-down search
			// insert as new leaf node at the position that corresponds to the total order
			// if we meet node that already exists, we will replace it
			// after tree search we will balance it
			while (node != _sentinel) {
				var cmp = Comparer.Compare(newNode.key, node.key);
				parentOfNode = node;
				if (cmp <= 0) {
					// moving left-down; for any equal value we can insert right before it
					// go to left
					// smaller
					parentIsLeft = true;
					node         = node.left;
				} else {
					// go to right
					// bigger
					ind          += node.left.weight + 1;
					parentIsLeft =  false;
					node         =  node.right;
				}
			}

			_version++; //change indices

			// we are inserting it now to its actual place
			if (parentOfNode == null) {
				// Reached only when the tree is empty; newNode becomes the root with its parent
				// left unset.
				_root = newNode;
			} else {
				if (parentIsLeft) {
					parentOfNode.left = newNode;
					newNode.parent    = parentOfNode;
				} else {
					parentOfNode.right = newNode;
					newNode.parent     = parentOfNode;
				}
			}

			// Every ancestor gained one item, so the walk must reach the root to keep weights and
			// Count correct.
			RebalanceInsertion(parentOfNode);
			return newNode;
		}

		/// <summary>
		/// Applies Skew then Split at each node from the new leaf's parent upward, then refreshes
		/// that node's weight before moving to its parent.
		/// </summary>
		private void RebalanceInsertion(Node node) {
			// lets restore AVL tree invariants
			// at each level we will do skew operation which increments height by one (only if needed)
			// and split operation, which may increment the level of a node above by one, only if righHtMost right-left grandson has the same level.
			// rebalancing is done from the asserted node which is the new node o replaced node
			// this procedure may decrease performance by 25% in comparison to node inserting on C5.Sortearray, when it is implemented rarely.
			while (node != null) {
				Skew(ref node, true);
				Split(ref node, true);

				// updating weights
				node.weight = node.left.weight + node.right.weight + 1;

				node = node.parent;
			}
		}

		/// <summary>
		/// Removes one node whose key compares equal, namely the first met on the search path, and
		/// returns false when none matches.
		/// </summary>
		public bool Remove(T key) {
			var node = Search(_root, key);

			if (node == null) {
				return false;
			}

			Delete(node);
			return true;
		}

		/// <summary>
		/// The node must be attached to this tree; the node returned by Add qualifies until it is
		/// removed.
		/// </summary>
		public void Remove(Node node) { Delete(node); }
		public void RemoveAt(int index) { Delete(GetNodeAt(index)); }

		/// <summary>
		/// Walks from the lowest changed node to the root. A node whose child is more than one
		/// level below drops a level, and its right child is capped to the same level. Up to three
		/// skews and two splits then restore the level rules, and each visited node's weight is
		/// recomputed.
		/// </summary>
		private void RebalanceDeletion(Node node) {
			while (node != null) {
				// decrease level
				// skew all on same level
				// skew and split all on next level
				if (node.left.level < node.level - 1
				    || node.right.level < node.level - 1) // to check if we need to decrease our level
				{
					node.level--;

					if (node.right.level > node.level) {
						node.right.level = node.level;
					}

					// extra skews (spec line 23 is missed actually)
					Skew(ref node, true);
					// Passing the child fields by ref lets each rotation rewrite that link
					// directly, hence updateParent false.
					Skew(ref node.right, false);
					Skew(ref node.right.right, false);

					// extra splits (often missed)
					Split(ref node, true);
					Split(ref node.right, false); // for change node rotating case (x way)
				}

				// updating weights
				node.weight = node.left.weight + node.right.weight + 1;

				node = node.parent;
			}
		}

		// we return an node to start rebalancing/rotating/skewing
		private void Delete(Node node) {
			_version++; //change indices

			Node replacedNode = null;

			// we have 2 cases:

			if (node.right == _sentinel) // no successor case, replacement case
			{
				if (node.parent == null) // tree with 1 element
				{
					_root = _sentinel;
					return;
				}

				replacedNode = node.parent;

				if (ReferenceEquals(replacedNode.left, node)) {
					replacedNode.left = _sentinel;
				} else {
					replacedNode.right = _sentinel;
				}

				NullNode(node);
			}
			else // has successor node. so, we need to change replacedNode field so rebalancing will work proper
			{
				// successor way or changenode way
				var successor = node.right;
				while (successor.left != _sentinel) {
					successor = successor.left;
				}

				// ReplaceNode returns the point where rebalancing must begin.
				replacedNode = ReplaceNode(node, successor);

				successor = replacedNode;
			}

			// rebalance using replacedNode as start node
			RebalanceDeletion(replacedNode);
		}

		// method replaces node by a leaf
		private Node ReplaceNode(Node node, Node leaf) {
			var parentOflLeaf = leaf.parent;

			// missing leaf by moving the right child up
			if (ReferenceEquals(leaf.parent.left, leaf)) {
				leaf.parent.left = leaf.right;
			} else {
				leaf.parent.right = leaf.right;
			}

			// set node parent
			if (node.parent == null) {
				_root = leaf;
			} else if (ReferenceEquals(node.parent.left, node)) {
				node.parent.left = leaf;
			} else {
				node.parent.right = leaf;
			}

			if (leaf.right != _sentinel) {
				leaf.right.parent = leaf.parent;
				parentOflLeaf     = leaf.right;
			}

			// finally make node's parent be leaf's parent
			leaf.parent = node.parent;
			leaf.left   = node.left;
			leaf.right  = node.right;
			leaf.level  = node.level;

			// set childrens parent
			if (leaf.left != _sentinel) {
				leaf.left.parent = leaf;
			}

			if (leaf.right != _sentinel) {
				leaf.right.parent = leaf;
			}

			NullNode(node);

			if (ReferenceEquals(parentOflLeaf, node)) {
				return leaf;
			}

			return
				parentOflLeaf; // we could return null to ensure that rebalance code won't work. or return leaf to avoid node skewing; however both cases are possible.
		}

		/// <summary>
		/// Resets a removed node to a fresh single-item state, so Changed can reinsert the same
		/// object and GetIndex reports it as detached.
		/// </summary>
		private void NullNode(Node node) {
			node.left   = node.right = _sentinel;
			node.level  = 1;
			node.weight = 1;
			node.parent = null;
		}

		/// <summary>
		/// Returns null rather than the sentinel when no key compares equal.
		/// </summary>
		private Node Search(Node node, T key) {
			while (node != _sentinel) {
				var cmp = Comparer.Compare(key, node.key);

				if (cmp == 0) {
					return node;
				}

				node = cmp > 0 ? node.right : node.left;
			}

			return null;
		}

        /// <summary>
        /// ind counts the items ordered before the current subtree; node.weight - node.right.weight
        /// equals left.weight + 1. With duplicates, the result is the index of whichever equal node
        /// is met first, and -1 means absent.
        /// </summary>
        public int IndexOf(T key) {
            var node = _root;
            int ind = 0;
            while (node != _sentinel) 
            {
                var index = node.left.weight + ind;
                var cmp = Comparer.Compare(key, node.key);

                if (cmp == 0) {
                    return index;
                }

                if (cmp > 0) {
                    ind += node.weight - node.right.weight;
                    
                    node = node.right;
                }
                else
                {
                    node = node.left;

                }
            }

            return -1;
        }

        /// <summary>
        /// The returned node can later be passed to Changed, GetIndex or Remove(Node).
        /// </summary>
        public Node Add(T key) {
			return Insert(new Node(key, _sentinel), out _);
		}

        public Node Add(T key, out int newIndex) {
            return Insert(new Node(key, _sentinel), out newIndex);
        }

        public void AddRange(IEnumerable<T> range) {
			foreach (var item in range) {
				Add(item);
			}
		}

		// Checks if key is present in the container
		public bool ContainsKey(T item) { return Search(_root, item) != null; }

		public T this[int idx] => GetNodeAt(idx).key;

        // this method should return index of a node after its changes (-1 - node was not resorted)
        public int Changed(Node node) {
			var left  = GetLeft(node);
			var right = GetRight(node);

			if (ReferenceEquals(left, node) || Comparer.Compare((left).key, node.key) < 0) {
				if (ReferenceEquals(right, node) || Comparer.Compare((right).key, node.key) > 0) {
					return -1;
				}
			}

			Delete(node);

			Insert(node, out var changed);

			return changed;
		}

        /// <summary>
        /// Starting at index from, removes consecutive items while predicate holds; each removal
        /// shifts the next item into from. The removed nodes are then reinserted. It returns the
        /// smallest new index below from together with that item's key, or (from, default) if none
        /// moved lower. from must be a valid index, since GetNodeAt is called first.
        /// </summary>
        public (int, T) Changed(int from, Predicate<T> predicate) {
            var nodes = new List<Node>();
            var item = GetNodeAt(from);
            while (predicate(item.key)) {
                nodes.Add(item);
                Delete(item);
                // Stops when the removals have consumed the tail, since index from no longer
                // exists.
                if (from == Count) break;
                item = GetNodeAt(from);
            }

            var changed = from;
            T pos = default;
            foreach (var n in nodes) {
                Insert(n, out var newIndex);
                if (newIndex >= changed) continue;
                changed = newIndex;
                pos = n.key;
            }

            return (changed, pos);
        }


        /// <summary>
        /// In-order successor: the leftmost node of the right subtree, else the nearest ancestor
        /// reached from a left child. Returns node itself when there is none.
        /// </summary>
        private Node GetRight(Node node) {
			if (node.right != _sentinel) {
				return GetLeftChild(node.right);
			}

			return GetRightParent(node) ?? node;
		}

		/// <summary>
		/// In-order predecessor, mirroring GetRight.
		/// </summary>
		private Node GetLeft(Node node) {
			if (node.left != _sentinel) {
				return GetRightChild(node.left);
			}

			return GetLeftParent(node) ?? node;
		}

		private Node GetRightParent(Node node) {
			if (node.parent == null) {
				return null;
			}

			if (!ReferenceEquals(node.parent.left, node)) {
				return GetRightParent(node.parent);
			}

			return node.parent;
		}

		private Node GetLeftParent(Node node) {
			if (node.parent == null) {
				return null;
			}

			if (!ReferenceEquals(node.parent.right, node)) {
				return GetLeftParent(node.parent);
			}

			return node.parent;
		}

		private Node GetLeftChild(Node node) {
			if (ReferenceEquals(node.left, _sentinel)) {
				return node;
			}

			return GetLeftChild(node.left);
		}

		private Node GetRightChild(Node node) {
			if (ReferenceEquals(node.right, _sentinel)) {
				return node;
			}

			return GetRightChild(node.right);
		}

		/// <summary>
		/// A node that is not the root yet has no parent is detached and gets -1. Otherwise the
		/// result starts at left.weight + 1 and adds parent.weight - curr.weight for every climb
		/// from a right child, then subtracts 1. Example: a right child of the root with weight 2
		/// and no left child, root weight 5: 1 + 3 - 1 = 3.
		/// </summary>
		public int GetIndex(Node node) {
			// false node check. Index will not be negative in this case
			if (!ReferenceEquals(node, _root) && node.parent == null) {
				return -1;
			}

			var curr = node;
			var ind  = node.weight - node.right.weight;
			while (!ReferenceEquals(curr, _root)) {
				ind += ReferenceEquals(curr.parent.right, curr) ? curr.parent.weight - curr.weight : 0;
				curr = curr.parent;
			}

			// subtract our root node
			return ind - 1;
		}

		/// <summary>
		/// Descends like IndexOf but compares positions instead of keys. The bounds check comes
		/// first, so the final throw is reached only if weights disagree with the structure.
		/// </summary>
		public Node GetNodeAt(int idx) {
			if (idx >= Count || idx < 0) {
				throw new IndexOutOfRangeException($"Index:{idx} should be from 0 to count: {Count}");
			}

			var node = _root;
			var ind  = 0;

			while (node != _sentinel) {
				var indexOfNode = node.left.weight + ind;

				if (idx == indexOfNode) {
					return node;
				}

				if (idx > indexOfNode) {
					ind += node.weight - node.right.weight;
					node =  node.right;
				} else {
					node = node.left;
				}
			}

			throw new Exception($"Can't fine index:{idx}, bad comparison");
		}

		public override string ToString() {
			return $"Count = {Count}";
		}

		/// <summary>
		/// Calls to this are compiled only in DEBUG builds. It checks that the root has no parent
		/// and that Count matches the checked node count.
		/// </summary>
		[Conditional("DEBUG")]
		internal void InternalCheck() {
			if (_root.parent != null) {
				throw new Exception("root parent not null");
			}

			var count = 0;
			TraverseCheck(_root, ref count);

			if (Count != count) {
				throw new Exception("count unsync");
			}
		}

		/// <summary>
		/// Checks that the left child is exactly one level below, the right-right grandchild at
		/// most two below, and that parent and child links point at each other.
		/// </summary>
		[Conditional("DEBUG")]
		private void TraverseCheck(Node node, ref int cnt) {
			if (node == _sentinel) {
				return;
			}

			cnt++;

			if (node == null) {
				throw new Exception("null node");
			}

			if (node.left.level != node.level - 1) {
				throw new Exception("left level error");
			}

			if (node.right.right.level < node.level - 2) {
				throw new Exception("right.right level error");
			}

			if (node.left != _sentinel && node.left.parent != node) {
				throw new Exception("tree unsync");
			}

			if (node.right != _sentinel && node.right.parent != node) {
				throw new Exception("tree unsync");
			}

			if (node.parent != null && !ReferenceEquals(node.parent.left, node) &&
			    !ReferenceEquals(node.parent.right, node)) {
				throw new Exception("tree unsync");
			}

			TraverseCheck(node.left, ref cnt);
			TraverseCheck(node.right, ref cnt);
		}

		/// <summary>
		/// Nothing is built until GetEnumerator; the version captured then is the one checked.
		/// </summary>
		public IEnumerable<T> EnumerateFrom(int index) {
			return new EnumerableFrom(this, index);
		}

		public IEnumerator<T> GetEnumerator() { return new Enumerator(this); }

		#region IEnumerable methods

		IEnumerator IEnumerable.GetEnumerator() { return new Enumerator(this); }

		#endregion

		private struct EnumerableFrom : IEnumerable<T> {
			private readonly int         _start;
			private readonly SortedTree<T> _set;

			public EnumerableFrom(SortedTree<T> set, int start) {
				_set   = set;
				_start = start;
			}

			public IEnumerator<T> GetEnumerator() { return new Enumerator(_set, _start); }

			IEnumerator IEnumerable.GetEnumerator() { return new Enumerator(_set, _start); }
		}

		/// <summary>
		/// In-order traversal using an explicit stack of nodes whose key and right subtree are
		/// still pending. Copies of this struct share the same Stack instance.
		/// </summary>
		public struct Enumerator : IEnumerator<T> {
			private readonly SortedTree<T> _tree;
			private readonly int         _version;

			private readonly Stack<Node> _stack;
			private readonly int         _start;
			private          Node        _current;

			internal Enumerator(SortedTree<T> set, int start) {
				_tree    = set;
				_version = _tree._version;

				_stack   = new Stack<Node>(2 * (int)Math.Log(set.Count, 2) + 2);
				_current = null;
				_start   = start;
				Initialize(start);
			}

			internal Enumerator(SortedTree<T> set) : this(set, 0) { }

			// push left fan
			// right is done in MoveNext
			private void Initialize(int start) {
				_current = null;

				// if we start traverse from very beginning - we will select left fan as mentioned upper
				if (start == 0) {
					var left = _tree._root;
					while (left != _tree._sentinel) {
						_stack.Push(left);
						left = left.left;
					}
				} else {
					var node       = _tree.GetNodeAt(start);
					var leftOfNode = node.left;

					var stack = new Stack<Node>();

					while (node != null) {
						if (ReferenceEquals(leftOfNode, node.left)) {
							stack.Push(node);
						}

						leftOfNode = node;
						node       = node.parent;
					}

					while (stack.Count > 0) {
						_stack.Push(stack.Pop());
					}
				}
			}

			/// <summary>
			/// Pops the next node and pushes the left spine of its right subtree, so the smallest
			/// remaining item is always on top.
			/// </summary>
			public bool MoveNext() {
				if (_version != _tree._version) {
					throw new InvalidOperationException("Collection was modified");
				}

				if (_stack.Count == 0) {
					_current = null;
					return false;
				}

				_current = _stack.Pop();

				var right = _current.right;
				while (right != _tree._sentinel) {
					_stack.Push(right);
					right = right.left;
				}

				return true;
			}

			public void Dispose() { }

			/// <summary>
			/// Before the first MoveNext or after the last, this returns default, whereas the
			/// non-generic Current throws.
			/// </summary>
			public T Current => _current == null ? default : _current.key;
			object IEnumerator.Current {
				get {
					if (_current == null) {
						throw new InvalidOperationException("Current is not defined");
					}

					return _current.key;
				}
			}

			internal bool NotStartedOrEnded => _current == null;

			/// <summary>
			/// The captured version is readonly, so after any change to the tree Reset keeps
			/// throwing.
			/// </summary>
			internal void Reset() {
				if (_version != _tree._version) {
					throw new InvalidOperationException("Collection was modified");
				}

				_stack.Clear();
				Initialize(_start);
			}

			void IEnumerator.Reset() { Reset(); }
		}

		/// <summary>
		/// Node with left and right children
		/// Model based on AVL tree
		/// </summary>
		public class Node {
			/// <summary>
			/// Node depth
			/// If left child appeared on same level as parent, parent becomes higher by one
			/// Or if right.right child node appeared on the same level as parent, parent becomes higher by one
			/// Parent will become lower, because of deletion, or one or both of its childs were moved up
			/// </summary>
			internal int level;

			/// <summary>
			/// Subtree size,
			/// It is introduced for optimisation O(log n) indexesOf implementation
			/// </summary>
			internal int weight;

			/// <summary>
			/// Children of an attached node are never null; a missing child is the tree's sentinel.
			/// parent is null for the root and for detached nodes.
			/// </summary>
			internal Node left;
			internal Node right;
			internal Node parent;

			internal T key;
			/// <summary>
			/// Dangerous constructor used to create fast-operating sentinel nodes
			/// </summary>
			internal Node()
            {
				level = 0;
				// Self-links let chains like node.right.right.level run off the sentinel without
				// null checks. weight stays 0, so sums over it count nothing.
				left  = this;
				right = this;
			}

			/// <summary>
			/// parent stays null until Insert attaches the node.
			/// </summary>
			internal Node(T key, Node sentinel) {
				level       = 1;
				left        = sentinel;
				right       = sentinel;
				this.key        = key;
				this.weight = 1;
			}

			#region Debug methods

			/// <summary>
			/// Prints the sentinel as "." and otherwise nests the subtree in order, recursing
			/// through both children.
			/// </summary>
			public override string ToString() {
				if (ReferenceEquals(left, this) && ReferenceEquals(right, this)) {
					return  ".";
				}

				return $"({left}/{key}\\{right})";
			}

            #endregion
        }
    }
}
