/*
 * Holds a showroom address as eight string fields. Each property reads and writes its backing
 * field directly with no checks, so any value, null included, is stored as given.
 */
namespace Obsalin
{
    public class OlxShowroomAddress {
        private string _pincode;

        private string _addressLine1;

        private string _addressLine2;

        private string _locality;

        private string _city;

        private string _state;

        /// <summary>
        /// Latitude and longitude are kept as strings, so nothing here parses or range-checks them;
        /// callers convert them to numbers themselves.
        /// </summary>
        private string _latitude;

        private string _longitude;

        public string Pincode { get => _pincode;  set => _pincode = value; }

        public string addressLine1 { get => _addressLine1;  set => _addressLine1 = value; }

        public string addressLine2 { get => _addressLine2;  set => _addressLine2 = value; }

        public string locality { get => _locality;  set => _locality = value; }

        public string city { get => _city;  set => _city = value; }

        public string state { get => _state;  set => _state = value; }

        public string latitude { get => _latitude;  set => _latitude = value; }

        public string longitude { get => _longitude;  set => _longitude = value; }
    }
}
