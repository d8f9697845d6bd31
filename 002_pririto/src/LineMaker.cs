using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Vectrosity;

[ExecuteInEditMode]
public class LineMaker : MonoBehaviour {

	public bool activeOnStart;
	public Transform[] points = new Transform[] { };
	public bool reDraw;
	public VectorLine myLine = null;
	public Material lineMaterial;
	public bool isTiledTexture;
	public float textureScale = 1.0f;
	private LineType lineType = LineType.Continuous;
	public Joins joins = Joins.Weld;
	
	private Vector3[] linePoints = new Vector3[] { };
	
	public ParticleSystem lineDotHighlight;
	
	public bool useEndPoint;
	
	private Transform lineStartingDot;


	public float alphaValue {
		get;
		set;
	}
	
	public Color color = Color.green;
	private Color mColor = Color.green;
	
	public float thickness = 2;
	
	public float fadeDuration = 2;
	
	public int guiLayer = 16;
	
	private int screenHeight;
	private int screenWidth;

	private Vector3[] mLinePoints;
	private int pointLength;
	private LineType mLineType;
	private Joins mJoins;
	private Material mlineMaterial;
	private float mWidth;
	private float mThickness;

	private bool isLineDifferent() {
		for (int i = 0; i < mLinePoints.Length; i++) {
			if (points[i].position != linePoints[i])
				return true;
		}
		return false;
	}

	public void LineActive(bool trueOrFalse) {
		if (trueOrFalse) {
			if (!gameObject.activeSelf) {
				UpdateAlpha(0);
				gameObject.SetActive(true);

				if (lineDotHighlight && gameObject.activeSelf && gameObject.activeInHierarchy) {
					StartCoroutine(moveLineDotParticle());
				}
			} else {
				return;
			}
		} else {
			if (!gameObject.activeSelf) {
				return;
			}
		}
		if (gameObject.activeSelf && gameObject.activeInHierarchy) {
			StartCoroutine(IsVisible(trueOrFalse));
		}
	}

	public void InstantLineActive(bool trueOrFalse) {
		gameObject.SetActive(trueOrFalse);
		if (trueOrFalse) {
			UpdateAlpha(1);
			if (lineDotHighlight && gameObject.activeSelf && gameObject.activeInHierarchy) {
				StartCoroutine(moveLineDotParticle());
			}
		} else {
			UpdateAlpha(0);
		}
	}

	void Start() {
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		VectorLine.SetCamera3D(Camera.main);

		mWidth = thickness * (screenHeight / 129);

		if (useEndPoint) {
			lineStartingDot = points[points.Length - 1];
		} else {
			lineStartingDot = points[0];
		}

		MakeLine();

		gameObject.SetActive(activeOnStart);
	}
	
	
	void Update() {
		if (Application.isPlaying) {
			if (screenWidth != Screen.width || screenHeight != Screen.height) {
				screenWidth = Screen.width;
				screenHeight = Screen.height;
				mWidth = thickness * (screenHeight / 129);
				myLine.lineWidth = mWidth;
				myLine.Draw3D();
			}
		}
	}
	
	void MakeLine() {
		if (transform.parent != null) guiLayer = transform.parent.gameObject.layer;
		VectorLine.vectorLayer3D = guiLayer;
		if (transform.FindChild("Vector MyLine") != null) {
			UnityEngine.Object.DestroyImmediate(transform.FindChild("Vector MyLine").gameObject);
		}

		if (points.Length <= 0) {
			return;
		}
		
		LoadPositions();
		
		//load the variables
		if (transform.FindChild("Vector MyLine") == null) {
			
			pointLength = points.Length;
			mLinePoints = linePoints;
			mLineType = lineType;
			mJoins = joins;
			mlineMaterial = lineMaterial;
			mColor = color;
			mThickness = thickness;
			screenHeight = Screen.height;
			screenWidth = Screen.width;
			mWidth = thickness * (screenHeight / 129);
			
			myLine = new VectorLine("MyLine", linePoints, color, lineMaterial, mWidth, lineType, joins);
			#if UNITY_WEBPLAYER
			myLine.vectorObject.transform.parent = transform.parent;
			#else
			myLine.vectorObject.transform.parent = transform;
			#endif
			
			if (isTiledTexture) {
				myLine.SetTextureScale(transform, textureScale);
			}
			
			myLine.Draw3D();
		}
	}
	
	void LoadPositions() {
		Vector3[] myPoints = new Vector3[points.Length];
		
		for (int i = 0; i < points.Length; i++) {
			myPoints[i] = points[i].position;
		}
		
		linePoints = myPoints;
	}
	
	void CheckVectorLine() {
		if(myLine == null) {
			MakeLine( );
		}
	}
	
	void UpdateAlpha(float currentValue) {
		Color c = new Color(color.r, color.g, color.b, currentValue);
		myLine.SetColor(c);
	}
	
	void TweenAlpha(bool isActive) {
		float val = isActive ? 1 : 0;
		GoTweenConfig config = new GoTweenConfig()
			.floatProp("alphaValue", val)
			.onUpdate((tweenAlphUpdate) => {
			UpdateAlpha(alphaValue);
		});
		Go.to(this, fadeDuration, config);
	}
	
	IEnumerator IsVisible(bool isActive) {
		TweenAlpha(isActive);
		
		yield return new WaitForSeconds(fadeDuration);
		
		if (!isActive) {
			gameObject.SetActive(false);
		}
	}

	IEnumerator moveLineDotParticle() {
		lineDotHighlight.transform.position = lineStartingDot.position;
		lineDotHighlight.transform.position = new Vector3(lineDotHighlight.transform.position.x,
														  lineDotHighlight.transform.position.y,
														  lineDotHighlight.transform.position.z - 1);
		lineDotHighlight.startColor = this.color;
		yield return null;
		lineDotHighlight.Play();
	}

}
