/*
 * Groups a user's profile: flags, an id, contact details, an image array and a nested showroom
 * address. Every property passes straight through to its private field, with no validation and no
 * link between related values. So has_phone, is_phone_visible and phone can disagree, and callers
 * must check them together. Reference-typed members stay null until set.
 */
namespace Obsalin
{
    public class OlxUserData {
        private string _about;

        private bool _anonymous;

        private bool _hasPhone;

        private int _id;

        private OlxUserImages[] _images;

        private bool _isBanned;

        private bool _isBusiness;

        private bool _isPhoneVisible;

        private string _lang;

        /// <summary>
        /// Typed as object, so its shape is not fixed here; callers must cast or inspect it before
        /// use.
        /// </summary>
        private object _locations;

        private string _name;

        private bool _nameProvided;

        private string _phone;

        private OlxShowroomAddress _showroomAddress;

        private string _verificationStatus;

        public string about { get => _about;  set => _about = value; }

        public bool anonymous { get => _anonymous;  set => _anonymous = value; }

        public bool has_phone { get => _hasPhone;  set => _hasPhone = value; }

        public int id { get => _id;  set => _id = value; }

        /// <summary>
        /// The array is stored by reference, so later changes to its elements show through this
        /// property.
        /// </summary>
        public OlxUserImages[] images { get => _images;  set => _images = value; }

        public bool is_banned { get => _isBanned;  set => _isBanned = value; }

        public bool is_business { get => _isBusiness;  set => _isBusiness = value; }

        public bool is_phone_visible { get => _isPhoneVisible;  set => _isPhoneVisible = value; }

        public string lang { get => _lang;  set => _lang = value; }

        public object locations { get => _locations;  set => _locations = value; }

        public string name { get => _name;  set => _name = value; }

        public bool name_provided { get => _nameProvided;  set => _nameProvided = value; }

        public string phone { get => _phone;  set => _phone = value; }

        /// <summary>
        /// Holds a reference to the address object rather than a copy, and is null when none was
        /// set.
        /// </summary>
        public OlxShowroomAddress showroom_address { get => _showroomAddress;  set => _showroomAddress = value; }

        public string verification_status { get => _verificationStatus;  set => _verificationStatus = value; }
    }
}
