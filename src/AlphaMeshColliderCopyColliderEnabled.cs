/*
 * Keeps a mesh collider's enabled flag in step with another collider. Start fills in whichever
 * reference was not set in the Inspector. Update then copies the reference collider's enabled
 * state onto the mesh collider every frame, and does nothing while either one is still null.
 */
using UnityEngine;

public class AlphaMeshColliderCopyColliderEnabled : MonoBehaviour {
	
	public Collider mReferenceCollider;
	
	public MeshCollider mMeshCollider;
	
	// Use this for initialization
	void Start () {
		
		// The reference is searched in the order box, sphere, capsule on this object, then in the
		// same order on the parent, and the first match wins.
		if(mReferenceCollider == null)
			mReferenceCollider = gameObject.GetComponent<BoxCollider>();
		
		if(mReferenceCollider == null)
			mReferenceCollider = gameObject.GetComponent<SphereCollider>();
		
		if(mReferenceCollider == null)
			mReferenceCollider = gameObject.GetComponent<CapsuleCollider>();
		
		// These parent lookups are skipped if the object has no parent.
		if(mReferenceCollider == null && gameObject.transform.parent != null)
			mReferenceCollider = 
				gameObject.transform.parent
				.GetComponent<BoxCollider>();
		
		if(mReferenceCollider == null && gameObject.transform.parent != null)
			mReferenceCollider = 
				gameObject.transform.parent
				.GetComponent<SphereCollider>();
		
		if(mReferenceCollider == null && gameObject.transform.parent != null)
			mReferenceCollider = 
				gameObject.transform.parent
				.GetComponent<CapsuleCollider>();
		
		if(mMeshCollider == null)
			mMeshCollider = gameObject.GetComponent<MeshCollider>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(mReferenceCollider != null && mMeshCollider != null)
			mMeshCollider.enabled = mReferenceCollider.enabled;
		
	}
	
}
