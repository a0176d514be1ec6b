/*
 * Stores error texts for one owner: one general text, plus texts per key held in a hashtable. The
 * indexer uses a null key for the general text. Any write that changes stored text raises Changed,
 * and so does a clear that removed something.
 */
using System;
using System.Collections;

namespace DevExpress.Utils {
    public class ErrorInfo {
        private EventHandler changed;
        private Hashtable hash;
        private string errorText;
        #region Events
        public event EventHandler Changed {
            // Synchronized locks on the instance while a handler is added or removed, so handlers
            // subscribed at the same time are not lost.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                changed += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                changed -= value;
            }
        }
        #endregion
        public ErrorInfo() {
            errorText = string.Empty;
            hash = new Hashtable();
        }
        protected Hashtable Hash { get { return hash; } }
        public virtual string this[object obj] { 
            get {
                if(obj == null)
                    return ErrorText;
                object res = Hash[obj];
                if(res != null)
                    return res.ToString();
                return null;
            } 
            set {
                if(obj == null) {
                    ErrorText = value;
                    return;
                }
                object prev = Hash[obj];
                // Empty text counts as no error, so the key is removed rather than storing "", and
                // HasErrors counts only real entries.
                if(value != null && value.Length == 0) value = null;
                if(value == null && prev == null) return;
                if(object.Equals(prev, value)) return;
                if(value == null) Hash.Remove(obj);
                else Hash[obj] = value;
                OnChanged();
            }
        }
        public virtual string ErrorText { 
            get { return errorText; } 
            set {
                if(ErrorText == value) return;
                errorText = value;
                OnChanged();
            }
        }
        public virtual bool HasErrors { get { return ((ErrorText != null && ErrorText.Length > 0) || Hash.Count > 0); } }
        public virtual void ClearErrors() {
            // This is checked before clearing, so clearing an instance that is already empty
            // raises nothing.
            bool changed = Hash.Count > 0 || (ErrorText != null && ErrorText.Length > 0);
            Hash.Clear();
            // Setting the field directly bypasses the ErrorText setter, so a clear raises at most
            // one event.
            errorText = string.Empty;
            if(changed) OnChanged();
        }
        protected virtual void OnChanged() {
            if(changed != null) changed(this, EventArgs.Empty);
        }
    }
}
