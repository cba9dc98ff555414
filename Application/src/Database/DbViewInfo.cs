/*
 * Holds the Guid that identifies one view, behind a read/write ViewID property.
 */
using System;
using System.Xml.Serialization;

namespace Application.Database
{
    public sealed class DbViewInfo
    {
        Guid view_id_;

        public Guid ViewID
        {
            get
            {
                return view_id_;
            }
            set
            {
                view_id_ = value;
            }
        }
    }
}
