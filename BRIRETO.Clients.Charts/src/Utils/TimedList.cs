using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Utils {
    public class TimedList<T> : List<T> where T : Timed, IAssignable<T> {
        public DataChangedMode Add(TimedList<T> another) {
            if (another.Count == 0) {
                return DataChangedMode.None;
            }
            if (Count == 0) {
                base.AddRange(another);
                return DataChangedMode.Insert;
            }

            if (Last <= another.First) {
                if (Last == another.First) {
                    //update current item
                    this[Count - 1].Assign(another[0]);
                    if (another.Count == 1) return DataChangedMode.UpdateLast;
                    another.RemoveAt(0);
                }

                base.AddRange(another);
                return DataChangedMode.AddTrail;
            }

            if (another.Last < First) {
                base.InsertRange(0, another);
                return DataChangedMode.Insert;
            }

            int start = IndexOfLesser(another.First);
            int stop = IndexOfGreater(another.Last);
            RemoveRange(start + 1, stop - start - 1);
            InsertRange(start + 1, another);
            return DataChangedMode.Insert;
        }

        public DateTime First => this[0].Time;

        public DateTime Last => this[Count - 1].Time;

        public int BinarySearch(DateTime value) {
            int num = 0;
            int num2 = base.Count;
            int num3 = num;
            int i = num + num2 - 1;
            while (num3 <= i) {
                int num5;
                int index = num3 + ((i - num3) >> 1);
                num5 = this[index].Time.CompareTo(value);
                if (num5 == 0) {
                    return index;
                }

                if (num5 < 0) {
                    num3 = index + 1;
                } else {
                    i = index - 1;
                }
            }

            return ~num3;
        }

        public int IndexOfGreater(DateTime dt) {
            int binSearch = BinarySearch(dt);
            if (binSearch > -1) {
                while (binSearch < Count && dt == this[binSearch].Time) {
                    ++binSearch;
                }
                return binSearch;
            }
            return ~binSearch;
        }

        public int IndexOfLesser(DateTime dt) {
            int binSearch = BinarySearch(dt);
            if (binSearch > -1) {
                while (binSearch >= 0 && dt == this[binSearch].Time) {
                    binSearch--;
                }
                return binSearch;
            }
            return ~binSearch - 1;
        }
    }
}
