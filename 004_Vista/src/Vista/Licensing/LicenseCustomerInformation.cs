/*
 * Holds a license customer's contact details as six strings, with field-by-field copying and
 * equality. CopyFrom copies every field and ignores a null source, and the copy constructor relies
 * on it. Equals compares the same six fields that CopyFrom copies.
 */
using System;
using System.Xml.Serialization;

namespace Vista.Licensing
{
    [Serializable]
    public class LicenseCustomerInformation
    {
        #region private members

        private string companyName;
        private string firstName;
        private string lastName;
        private string telephone;
        private string email;
        private string notes;

        #endregion

        public LicenseCustomerInformation()
        {
        }

        /// <summary>
        /// A null argument gives an instance with every field null, because CopyFrom returns
        /// without writing anything.
        /// </summary>
        public LicenseCustomerInformation(LicenseCustomerInformation copyFrom)
        {
            CopyFrom(copyFrom);
        }

        #region Properties

        public String CompanyName
        {
            get { return companyName;}
            set{companyName = value;}
        }
        public String FirstName
        {
            get { return firstName ; }
            set { firstName = value; }
        }
        public String LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }
        public String Telephone
        {
            get { return telephone; }
            set { telephone = value; }
        }
        public String Email
        {
            get { return email; }
            set { email = value; }
        }

        public String Notes
        {
            get { return notes; }
            set { notes = value;}
        }

        #endregion

        /// <summary>
        /// Writes the backing fields directly rather than through the properties, so the copy is
        /// exact with no processing.
        /// </summary>
        public void CopyFrom(LicenseCustomerInformation source)
        {
            if (source == null)
                return;

            email = source.email;
            companyName = source.companyName;
            firstName = source.firstName;
            lastName = source.lastName;
            notes = source.notes;
            telephone = source.telephone;
        }

        /// <summary>
        /// Instances are equal only when all six strings match exactly, case included, using
        /// ordinal string comparison. Null matches null, but it does not match an empty string.
        /// </summary>
        public override bool Equals(object obj)
        {
            LicenseCustomerInformation custInfo = obj as LicenseCustomerInformation;

            if (custInfo == null)
                return false;

            if (custInfo.email != email)
                return false;

            if (custInfo.companyName != companyName)
                return false;

            if (custInfo.firstName != firstName)
                return false;

            if (custInfo.lastName != lastName)
                return false;

            if (custInfo.notes != notes)
                return false;

            if (custInfo.telephone != telephone)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
