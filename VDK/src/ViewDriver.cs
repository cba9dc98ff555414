/*
 * Holds a view's GUID, the property type it was built for and an instance of that type created by
 * reflection, and registers itself with a ViewManager when constructed. Dispose only raises a
 * flag, and the manager drops flagged drivers on its next sweep.
 */
using System;

namespace VDK
{
    public class ViewDriver : IDisposable
    {
        private ViewManager viewm_;
        private System.Guid id_;
        private System.Type viewp_type_;

        private ViewProperty viewp_;
        private bool dispose_req_ = false;

        public ViewDriver(ViewManager viewm, System.Guid id, System.Type viewp_type)
        {
            this.viewm_ = viewm;
            this.id_ = id;
            this.viewp_type_ = viewp_type;
            // CreateInstance needs a public parameterless constructor, and the result is null when
            // the type does not derive from ViewProperty.
            this.viewp_ = System.Activator.CreateInstance(viewp_type_) as ViewProperty;
            if (this.viewm_ != null)
            {
                // The manager may silently refuse, so the driver can exist without being listed.
                this.viewm_.InstallDriver(this);
            }
        }

        public void Dispose()
        {
            this.dispose_req_ = true;
        }

        public bool IsDisposed
        {
            get
            {
                return this.dispose_req_;
            }
        }

        public System.Guid ID
        {
            get
            {
                return this.id_;
            }
        }

        public Type PropertyType
        {
            get
            {
                return this.viewp_type_;
            }
        }

        public ViewProperty ViewProperty
        {
            get
            {
                return this.viewp_;
            }
            set
            {
                // Exact type match: a subclass instance is ignored too, and null throws here.
                if (value.GetType() != this.viewp_type_)
                {
                    return;
                }
                this.viewp_ = value;
            }
        }

        public override string ToString()
        {
            return "Unknown";
        }

        /// <summary>
        /// Returns null unless a derived driver overrides it.
        /// </summary>
        public virtual ViewControl NewControl()
        {
            return null;
        }
    }
}
