/*
 * Base for widgets: Init marks _isDirty, and Refresh does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class WidgetBase : MonoBehaviour {

	protected bool _isDirty;
	
	public virtual void Init(params object[] options) {
		this._isDirty = true;

	}

	public virtual void Refresh(params object[] options) {

	}
}
