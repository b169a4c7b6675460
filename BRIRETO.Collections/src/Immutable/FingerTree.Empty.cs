/*
 * Implements the general tree shape: a left finger, a right finger and a center tree whose items
 * are themselves fingers. Pushes fill the end fingers until one holds four items, then move three
 * of them into the center. Pops refill an end finger from the center or from the opposite finger,
 * so no finger is ever empty. Positional access steps past Left, the center and Right by size, and
 * wraps its callback once for each level it descends into the center.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Collections.Immutable.FingerTreeDetails;
using System.Linq;
using LanguageExt;

namespace BRIRETO.Collections.Immutable
{
    public partial class FingerTree<T>
    {
        partial class Multi : FingerTree<T>
        {
            /// <summary>
            /// This is the center used when only the two end fingers hold items, for example right
            /// after a Single grows or a pop drains the center.
            /// </summary>
            static readonly FingerTree<Finger<T>> EmptyCenter = new FingerTree<Finger<T>>.EmptyImpl();

            public readonly Finger<T> Left;
            /// <summary>
            /// The index code treats Center.Count as the number of positions between the two
            /// fingers. That lets it skip the whole center with one subtraction.
            /// </summary>
            public readonly FingerTree<Finger<T>> Center;
            public readonly Finger<T> Right;
            public Multi(Finger<T> Left, FingerTree<Finger<T>> Center, Finger<T> Right) =>
                (this.Left, this.Center, this.Right) = (Left, Center, Right);
            public Multi(Finger<T> Left, Finger<T> Right) :
                this(Left, EmptyCenter, Right) { }

            public override bool IsEmpty => false;
            public override int Count => Left.Size + Center.Count + Right.Size;

            /// <summary>
            /// Finds the finger that holds a position and passes the offset inside that finger to
            /// the callback. Example: with Left.Size 2, center count 6 and Right.Size 3, index 9
            /// becomes 7 after Left, then 1 after the center, so Right gets offset 1.
            /// </summary>
            internal override void _ApplyAt(int indx, Action<Finger<T>,int> assign) {
                if (indx < Left.Size) {
                    assign(Left, indx);
                    return;
                }

                indx -= Left.Size;
                var center_count = this.Center.Count;
                if (indx < center_count) {
                    // A one-item center is unwrapped here, because Single does not support
                    // _ApplyAt, and its finger receives the offset directly.
                    if (Center is FingerTree<Finger<T>>.Single cS) {
                        assign(cS.A, indx);                        
                        return;
                    }
                    else {
                        // A deeper center holds fingers of fingers, so the callback is wrapped to
                        // descend one more level.
                        Center._ApplyAt(indx, WrapAssigner(assign));
                        return;                        
                    }

                }
                indx -= center_count;

                assign(Right, indx);                
            }

            /// <summary>
            /// Walks the inner fingers from left to right, subtracting each one's size until the
            /// offset falls inside a finger. Example: with sizes 3 and 2 and n = 4, the second
            /// finger gets offset 1.
            /// </summary>
            Action<Finger<Finger<T>>, int> WrapAssigner(Action<Finger<T>, int> assign) {
                return (finger_of_finger, n) => {

                    foreach (var finger in finger_of_finger.SeqLeft) {
                        if (n < finger.Size) {
                            assign(finger, n);
                            return;
                        }
                        n -= finger.Size;

                    }
                };
            }

            /// <summary>
            /// Follows the same descent as _ApplyAt, but each level returns a new Multi with only
            /// the touched part replaced. Every other part is shared with this tree.
            /// </summary>
            internal override FingerTree<T> _UpdateAt(int indx, Func<Finger<T>, int, Finger<T>> assign) {
                if (indx < Left.Size) {
                    return new Multi(assign(Left, indx), Center, Right);
                }

                indx -= Left.Size;
                var center_count = this.Center.Count;
                if (indx < center_count) {
                    if (Center is FingerTree<Finger<T>>.Single cS) {
                        return new Multi(Left, 
                            new FingerTree<Finger<T>>.Single(assign(cS.A, indx)), 
                            Right);                        
                    }
                    else {
                        return new Multi(Left, Center._UpdateAt(indx, WrapUpdater(assign)),
                            Right);                        
                    }
                    
                }
                indx -= center_count;
                
                return new Multi(Left, Center, assign(Right, indx));

            }

            
            /// <summary>
            /// Besides finding the inner finger, this counts its position i so that the outer
            /// finger can be rebuilt with UpdateAt. An offset past every inner finger throws
            /// IndexOutOfRangeException.
            /// </summary>
            Func<Finger<Finger<T>>, int, Finger<Finger<T>>> WrapUpdater(Func<Finger<T>,int, Finger<T>> assign) {
                return (finger_of_finger, n) => {
                    int i = 0;
                    foreach (var finger in finger_of_finger.SeqLeft) {
                        if (n < finger.Size) {
                            return finger_of_finger.UpdateAt(i, assign(finger, n));                                                        
                        }
                        n -= finger.Size;
                        ++i;
                    }
                    throw new IndexOutOfRangeException();
                };
            }

            public override T PeekLeft => Left.PeekLeft;
            public override T PeekRight => Right.PeekRight;

            /// <summary>
            /// SeqLeft flattens the center's fingers in left order. SeqRight walks everything in
            /// reverse, including the items inside each finger.
            /// </summary>
            public override IEnumerable<T> SeqLeft => Left.SeqLeft.Concat( Center.SeqLeft.SelectMany(x => x.SeqLeft)).Concat(Right.SeqLeft);
            public override IEnumerable<T> SeqRight => Right.SeqRight.Concat( Center.SeqRight.SelectMany(x => x.SeqRight)).Concat(Left.SeqRight);

            /// <summary>
            /// Used when Left already holds four items: the new item and the first old one stay as
            /// a Two, and the other three move into the center as one Three. Example: Left
            /// Four(a,b,c,d) plus t gives Left Two(t,a), and the center gains Three(b,c,d), so no
            /// finger exceeds four.
            /// </summary>
            FingerTree<T> SplitLeft(T a, T b, T c, T d, T e) =>
                new Multi(
                    new Finger<T>.Two(a, b),
                    Center.PushLeft(new Finger<T>.Three(c, d, e)),
                    Right);

            /// <summary>
            /// This mirrors SplitLeft: the three oldest right items go into the center, and the
            /// last old item stays with the new one in a Two.
            /// </summary>
            FingerTree<T> SplitRight(T a, T b, T c, T d, T e) => 
                new Multi(Left, 
                    Center.PushRight(new Finger<T>.Three(a, b, c)),
                    new Finger<T>.Two(d, e));

            public override FingerTree<T> PushLeft(T t) {
                if (Left is Finger<T>.Four f4) {
                    return SplitLeft(t, f4.A, f4.B, f4.C, f4.D);                    
                } else {
                    return new Multi(Left.PushLeft(t), Center, Right);
                }
            }
            public override FingerTree<T> PushRight(T t) {
                if (Right is Finger<T>.Four f4) {
                    return SplitRight(f4.A, f4.B, f4.C, f4.D, t);                    
                } else {
                    return new Multi(Left, Center, Right.PushRight(t));
                }                
            }

            /// <summary>
            /// Left is never left empty. When it holds one item, it is refilled from the center's
            /// leftmost finger, or from Right's first item if the center is empty. A tree whose
            /// only other item is a One on the right collapses to a Single.
            /// </summary>
            public override FingerTree<T> PopLeft() {
                //UnExpanded
                if (Left is Finger<T>.One) {
                    //UnExpanded Center
                    if (Center.IsEmpty) {
                        //UnExpanded Right
                        if (Right is Finger<T>.One) {
                            return new Single(Right.PeekRight);                            
                        } else {
                            return new Multi(new Finger<T>.One(Right.PeekLeft), EmptyCenter, Right.PopLeft());
                        }
                    } else {
                        // Center.PeekLeft is itself a finger of T, so it becomes the new Left as a
                        // whole.
                        return new Multi(Center.PeekLeft, Center.PopLeft(), Right);                        
                    }
            
                } else {
                    return new Multi(Left.PopLeft(), Center, Right);
                }
            }

            /// <summary>
            /// This mirrors PopLeft: a one-item Right is refilled from the center's rightmost
            /// finger or from Left's last item, and two lone One fingers collapse to a Single.
            /// </summary>
            public override FingerTree<T> PopRight() {
                if (Right is Finger<T>.One) {
                    if (!Center.IsEmpty) {
                        return new Multi(Left, Center.PopRight(), Center.PeekRight);
                    }
                    if (!(Left is Finger<T>.One)) {
                        return new Multi(Left.PopRight(), EmptyCenter, 
                            new Finger<T>.One(Left.PeekRight));
                    }
                    else {
                        return new Single(Left.PeekLeft);
                    }

                } else {
                    return new Multi(Left, Center, Right.PopRight());
                }
            }

            /// <summary>
            /// Left and Right are mapped item by item. The center, whose items are fingers, is
            /// mapped with a function built from func, so the tree keeps the same shape.
            /// </summary>
            public override FingerTree<B> Map<B>(Func<T, B> func) =>
                new FingerTree<B>.Multi(Left.Map(func), Center.Map(WrapMapper(func)), Right.Map(func));

            static Func<Finger<T>, Finger<B>> WrapMapper<B>(Func<T, B> func) where B : FingerTreeItem =>
                finger => finger.Map(func);

            public override string ToString() => $"Multi({Left},{Center},{Right})";
        }


    }
}
