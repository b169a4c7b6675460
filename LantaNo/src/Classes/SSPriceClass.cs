/*
 * Holds a single price that starts at 0.0, plus a flag that becomes true on the first Update and
 * never resets afterwards.
 */
namespace LantaNo.Classes {
    class SSPriceClass {
        public double Price { get { return _price; } }
        public bool Updated { get { return _updated; } }
        public void Update(double APrice) {
            try {
                _price = APrice;
                _updated = true;
            } catch { }
        }

        private double _price = 0.0;
        private bool _updated = false;
    }
}
