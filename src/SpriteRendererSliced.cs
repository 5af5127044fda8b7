/*
 * Builds a nine-slice look from sprites: the parent is scaled to size while its original children
 * are counter-scaled, and a 3 by 3 grid of sprite renderers is rescaled every frame so the border
 * pieces cancel the parent's scale.
 */
using UnityEngine;

public class SpriteRendererSliced : MonoBehaviour {

	// Use this for initialization
    public Texture2D texture;
    public Vector2 size;
    public Color color;
    private Transform holder;
    private Transform[,] slices;


    private Transform[] children;
	void Start () {
        // Children are captured before Setup adds the slice holder, so the holder is not
        // counter-scaled.
        children = new Transform[transform.childCount];

        for (int i = 0; i<transform.childCount; i++) {
            children[i] = transform.GetChild(i);
        }
        Setup();
        SetScaleForOnlyParent(size.XYSetZ(1));
	}

    void SetScaleForOnlyParent (Vector3 sze) {
        transform.localScale = sze;
        foreach (Transform tr in children) {
            // E.g. size (2, 4) gives children scale (0.5, 0.25), cancelling the parent scale.
            tr.localScale = new Vector3 (1.0f/transform.localScale.x, 1.0f/transform.localScale.y, 1);
        }
    }
    void Setup () {
        // Sprites under the Resources path named after the texture fill the grid in load order,
        // row by row: x runs 0 to 2, then y advances.
        Sprite[] sprites = Resources.LoadAll<Sprite>(texture.name);

		slices = new Transform[3, 3];
		// x and y tell us our position in the sprite grid.
		int x = 0, y = 0;

		holder =  new GameObject("Slices Holder").transform;
		holder.parent = transform;
		holder.localPosition = Vector3.zero;
		
		foreach(Sprite sprite in sprites)
		{
			// Create a game object
			Transform slice = new GameObject("Slice " + x + "," + y).transform;
			slice.parent = holder;
			// Offsets are 0.1 apart and centred on the holder; row y 0 sits at +0.1, the top.
			slice.localPosition = new Vector3((float)(x - 1), (float)(2 - y - 1), 0) * 0.1f;
			slice.localScale = new Vector3(1f, 1f, 1f);
			
			// Add a sprite renderer
			SpriteRenderer renderer = slice.gameObject.AddComponent<SpriteRenderer>();
            renderer.color = color;
			renderer.sprite = sprite;

			// Save a reference to the slice
			slices[x, y] = slice; 
			
			x++;
			if (x >= 3) { 
				x = 0; 
				y++; 
			}
		}	
	}
	
	// Update is called once per frame
	void Update () {
		ScalePieces();
    }

	private void ScalePieces()
	{
		// For each transform
		for (int x = 0; x < 3; x++)
		{
			for (int y = 0; y < 3; y++)
			{
				Transform slice = slices[x, y];
				
				if (x == 0 || x == 2)
				{
					slice.localScale = new Vector3(1/transform.lossyScale.x, transform.localScale.y, 1);
				}
				else
                {
					// Edge pieces counter the lossy scale, and middle pieces take 1.875 minus
					// that; e.g. lossy x 2 gives edges 0.5 and middle 1.375.
					slice.localScale = new Vector3(1.875f-( 1 / transform.lossyScale.x), slice.localScale.y, 1);
				}
				
				if (y == 0 || y == 2)
				{
					slice.localScale = new Vector3(slice.localScale.x, 1/transform.lossyScale.y, 1);
				}
				else
				{
                    slice.localScale = new Vector3(slice.localScale.x, 1.875f - (1 / transform.lossyScale.y), 1);
                }
			}
		}
	}
}
