/*
 * Holds one line of a status display as a bindable Prism object: an Id fixed at construction, a
 * detail text, and active and complete flags whose setters notify bindings through SetProperty.
 */
using Prism.Mvvm;

namespace Belrador.Common.Models.StatusDisplay
{
    public class StatusLineModel : BindableBase
    {
        bool _IsActive = false;
        bool _IsComplete = false;
        string _LineDetail;
        int _Id;

        /// <summary>
        /// With no arguments the line takes the Initialize defaults, Id 1 and an empty detail.
        /// </summary>
        public StatusLineModel()
        {
            Initialize();
        }

        public StatusLineModel(int id)
        {
            Initialize(id);
        }

        public StatusLineModel(int id, string detail)
        {
            Initialize(id,detail);
        }

        public int Id
        {
            get { return _Id; }
        }

        public bool IsActive
        {
            get
            {
                return _IsActive;
            }

            set
            {
                SetProperty(ref _IsActive, value);
            }
        }

        public bool IsComplete
        {
            get
            {
                return _IsComplete;
            }

            set
            {
                SetProperty(ref _IsComplete, value);
            }
        }
    
        public string LineDetail
        {
            get
            {
                return _LineDetail;
            }

            set
            {
                SetProperty(ref _LineDetail, value);
            }
        }

        /// <summary>
        /// All three constructors route here so they share one set of defaults. Id is written to
        /// its field because the property has no setter, while the other values go through their
        /// notifying setters.
        /// </summary>
        private void Initialize(int id=1,string detail="")
        {
            _Id=id;
            LineDetail = detail;
            IsActive = false;
            IsComplete = false;
        }
    }
}
