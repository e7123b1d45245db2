/*
 * Animates a block by spinning it, sliding it back and forth along an axis around its start
 * position, or both. Start caches the position and renderers. Each Update runs the enabled motions
 * only if a MeshRenderer exists and the renderer is visible to a camera, unless alwaysAnimate is
 * set.
 */
using UnityEngine;

public class AnimBlock : MonoBehaviour {

	public bool alwaysAnimate;

	// ROTATE
	public bool Rotate;
	public float SpeedRotate;

	//TRANSLATE
	public bool Translate;
		public bool X;
		public bool Y;
		public bool Z;
	public float SpeedTranslate;
	public float LenghtTranslate;

	private float xTransform;
	private float yTransform;
	private float zTransform;

	private MeshRenderer itemMesh;
	private Renderer meshRender;

	
	void Start () 
	{
		this.xTransform = this.transform.position.x;
		this.yTransform = this.transform.position.y;
		this.zTransform = this.transform.position.z;

		this.itemMesh = this.GetComponent<MeshRenderer>();
		this.meshRender = this.GetComponent<Renderer>();
	}

	void Update()
	{
		if( this.itemMesh != null)
		{
			if( this.meshRender.isVisible || this.alwaysAnimate)
			{
				if( this.Rotate)
				{
					this.RotateBlock();
				}

				if( this.Translate)
				{
					this.TranslateBlock();
				}
			}
		}
	}

	private void TranslateBlock()
	{
		if( this.X)
		{
			// The offset is sin(time·speed)·length/2, so a length of 4 sweeps from -2 to +2. Each
			// enabled axis rebuilds the whole position, so when several flags are set the last one
			// wins (Z over Y over X).
			this.transform.position = new Vector3( this.xTransform + Mathf.Sin( Time.time * this.SpeedTranslate) * this.LenghtTranslate/2,
			                                       this.yTransform,
			                                       this.zTransform);
		}
		
		if( this.Y)
		{
			this.transform.position = new Vector3( this.xTransform,
			                                       this.yTransform + Mathf.Sin( Time.time * this.SpeedTranslate) * this.LenghtTranslate/2,
			                                       this.zTransform);
		}
		
		if( this.Z)
		{
			this.transform.position = new Vector3( this.xTransform,
			                                       this.yTransform,
			                                       this.zTransform + Mathf.Sin( Time.time * this.SpeedTranslate) * this.LenghtTranslate/2);
		}
	}

	private void RotateBlock()
	{
		// Spins about the local forward axis at SpeedRotate degrees per second, independent of
		// frame rate.
		this.transform.Rotate( Vector3.forward * Time.deltaTime * this.SpeedRotate);
	}
}
