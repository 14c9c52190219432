/*
 * Displays a texture through a child MUISprite object, which MUIEnable finds by name or creates.
 * The texture comes either from a MUITextureAsset (texture, texture coordinates, scale-9 borders
 * and opaque flag) or, in play mode, directly through SetTexture. MUIUpdate polls the clip
 * rectangle and the asset's scale-9 settings, and in edit mode also the asset's texture and
 * coordinates, and pushes any changes to the sprite. Scale and alpha are passed down to the
 * sprite, collision bounds come back from it, and sprite rebuilds mark the element's bounds dirty.
 * Replace lets a keyed replacement swap, restore or clear the image.
 */
using System;
using UnityEngine;

//----------------------------------------------------
[ExecuteInEditMode]
public class MUIImage : MUIElement
{
	public static bool disableFolderCheck;
	[HideInInspector]
	public MUITextureAsset textureAsset;

	private Texture2D texture;
	private Rect texCoords;

	[SerializeField][HideInInspector]
	public bool isOpaque;
	[HideInInspector]
	public Rect clipRect;
	private Rect oldClipRect;


	private Color color = Color.white;

	[SerializeField][HideInInspector]
	protected GameObject objSprite;
	[SerializeField][HideInInspector]
	protected MUISprite sprite;

	/// <summary>
	/// Scale-9 values last pushed to the sprite; MUIUpdate compares them with the asset on each
	/// update to detect edits.
	/// </summary>
	private int oldScale9GridLeft;
	private int oldScale9GridRight;
	private int oldScale9GridTop;
	private int oldScale9GridBottom;
	private bool oldScale9GridHideCenter;
	
	/// <summary>
	/// The asset held when the first matching Replace ran, used when a restore or show string is
	/// received.
	/// </summary>
	private MUITextureAsset originalAsset;

	// 
	// helper functions
	//
	public void SetImageTexture(MUITextureAsset textureAssetIn)
	{
		textureAsset = textureAssetIn;
		InitTextureFromTexAsset();
	}

	public void SetTexture(Texture2D texture, Rect texCoords)
	{
		// Outside play mode the call does nothing. Clearing textureAsset stops MUIUpdate from
		// re-reading an asset and keeps UpdateSpriteTexture from applying an asset's opaque flag.
		if(!Application.isPlaying)
		{
			return;
		}
		
		textureAsset = null;

		this.texture = texture;
		this.texCoords = texCoords;

		UpdateSpriteTexture();
	}

	public void SetColor(Color color)
	{
		this.color = color;
		if(sprite != null)
		{
			sprite.SetColor(color);
		}
	}

	public void SetOpaque(bool isOpaque)
	{
		// The sprite is only told when the flag actually changes.
		if(isOpaque != this.isOpaque)
		{
			this.isOpaque = isOpaque;
			
			if(sprite != null)
			{
				sprite.SetOpaque(isOpaque);
			}
		}
	}
	
	public void UpdateScale9Grid()
	{
		if(textureAsset != null)
		{
			oldScale9GridLeft 		= textureAsset.scale9GridBorderLeft;
			oldScale9GridRight 		= textureAsset.scale9GridBorderRight;
			oldScale9GridTop 		= textureAsset.scale9GridBorderTop;
			oldScale9GridBottom 	= textureAsset.scale9GridBorderBottom;
			oldScale9GridHideCenter = textureAsset.scale9GridHideCenter;

		    // Needs the sprite to exist, which MUIEnable sets up before calling this.
		    sprite.SetScale9Grid(
		    	textureAsset.scale9GridBorderLeft, 
		    	textureAsset.scale9GridBorderRight, 
		    	textureAsset.scale9GridBorderTop, 
		    	textureAsset.scale9GridBorderBottom, 
		    	textureAsset.scale9GridHideCenter);
		}
	}

	public void UpdateSpriteTexture()
	{
		// The asset's opaque setting replaces isOpaque only when both a texture and an asset are
		// set; a texture given through SetTexture keeps the current flag.
		if(texture != null && textureAsset != null)
		{
			SetOpaque(textureAsset.useOpaqueShader);
		}

		sprite.SetTexture(texture, texCoords, isOpaque);
	}

	public override void Clip(Rect wpClippingRect)
	{
		if(sprite == null)
		{
			return;
		}

		clipRect = wpClippingRect;
		
		sprite.Clip(wpClippingRect);

		base.Clip(wpClippingRect);
	}

	public Texture2D GetImageTexture()
	{
		return texture;
	}

	//----------------------------------------
	//
	//----------------------------------------

	public override void PrimeResources()
	{
		// Outside the editor, or while simulating a build, no resources are primed.
		if( !Application.isEditor || MUISystem.simulateBuild ) return;
		
		base.PrimeResources();
	}

	//----------------------------------------
	//
	//----------------------------------------
	protected override Transform GetAnchorChild()
	{
		if(objSprite == null)
		{
			return null;
		}
		return objSprite.transform;
	}

	protected override void  MUIEnable()
	{
		// In play mode the setup runs only once; in edit mode it runs again on each enable, so the
		// sprite child is looked up again.
		if(initialized && Application.isPlaying)
		{
			return;
		}

		base.MUIEnable();

		// After a cut, copy or paste the serialized reference can be null while the child still
		// exists; finding it by name avoids creating a second sprite.
		if(objSprite == null)
		{
			//look for sprite child manually.. for cut/copy/paste operation
			Transform childSprite = transform.FindChild("uiSprite");
			if(childSprite != null)
			{
				objSprite = childSprite.gameObject;
			}
		}
		
		if(objSprite == null)
		{
			//create sprite
			objSprite = new GameObject("uiSprite");
			objSprite.transform.parent = transform;
			objSprite.transform.localPosition = Vector3.zero;
			objSprite.hideFlags = HideFlags.HideInInspector;
		}

	    sprite = objSprite.GetComponent<MUISprite>();
        if(sprite == null)
        {
            sprite = objSprite.AddComponent<MUISprite>();
		}

        sprite.OnSpriteRebuild += OnSpriteRebuild;

        InitTextureFromTexAsset();
		
		//----------------------------------------
		//
		//----------------------------------------
		SetColor(color);
	    UpdateScale9Grid();
		UpdateScale();
	}

	//----------------------------------------
	//
	//----------------------------------------
	public override void MUIUpdate()
	{
		if(Application.isPlaying)
		{
			// In play mode a disabled or inactive element skips the update; in edit mode it
			// updates regardless.
			if(!enabled || !gameObject.active)
			{
				return;
			}
		}

		if(oldClipRect != clipRect)
		{
			Clip(clipRect);			
			oldClipRect = clipRect;
		}

		if(textureAsset != null)
		{
			if(oldScale9GridLeft != textureAsset.scale9GridBorderLeft ||
				oldScale9GridRight != textureAsset.scale9GridBorderRight ||
				oldScale9GridTop != textureAsset.scale9GridBorderTop ||
				oldScale9GridBottom != textureAsset.scale9GridBorderBottom ||
				oldScale9GridHideCenter != textureAsset.scale9GridHideCenter)
			{
				UpdateScale9Grid();
			}

			// In edit mode the asset is polled so that changes to its texture or coordinates show
			// at once.
			if(!Application.isPlaying)
			{
				Rect newTexCoord = textureAsset.GetTexCoord();
				if(texCoords != newTexCoord || texture != textureAsset.texture)
				{
					InitTextureFromTexAsset();
				}
			}
		}

		if(sprite != null)
		{
			sprite.MUIUpdate();
		}
		
		base.MUIUpdate();
	}
	
    //----------------------------------------
    //
    //----------------------------------------
    private void InitTextureFromTexAsset()
    {
		if(textureAsset != null)
		{
		    texture = textureAsset.texture;
		    texCoords = textureAsset.GetTexCoord();
		
		    UpdateSpriteTexture();
		}
    }

    //----------------------------------------
    //
    //----------------------------------------
    protected void OnSpriteRebuild()
	{
		// A change in the sprite's geometry makes the element's bounds stale.
		SetDirty(MUIElement.MUIDirtyUpdate.Bounds);
	}

    //----------------------------------------
    //
	//----------------------------------------
	protected override void UpdateScale()
	{
		if(sprite == null)
		{
			return;
		}
        
		sprite.SetScale(GetWorldScale());

        base.UpdateScale();
	}

    //----------------------------------------
    //
    //----------------------------------------
    protected override void UpdateAlpha()
	{
		if(sprite == null)
		{
			return;
		}
		sprite.SetAlpha(GetWorldAlpha());

		base.UpdateAlpha();
	}

    //----------------------------------------
    //
    //----------------------------------------
    protected override void UpdateCollisionBounds()
    {
        Rect bounds, nonClippedBounds;
        if(sprite != null)
        {
            bounds = sprite.GetBounds();
            nonClippedBounds = sprite.GetNonClippedBounds();
        }
        else
        {
            // Without a sprite, both bounds are a zero-size rect at the origin.
            bounds = new Rect(0, 0, 0, 0);
            nonClippedBounds = bounds;
        }

		SetCollisionBounds(bounds, nonClippedBounds);
    }

	//----------------------------------------
	//
	//----------------------------------------
	protected override void SetEnabledInternal(bool enabled)
	{
		base.SetEnabledInternal(enabled);
		// An element enabled before it was initialized runs MUIEnable first, so objSprite exists
		// to be switched on or off.
		if(!initialized)
		{
			MUIEnable();
		}

		if(objSprite != null)
		{
			objSprite.active = enabled;
		}
		
		// Pending dirty state and the per-frame checks are applied right away instead of waiting
		// for the next update.
		UpdateDirty();
		
		MUIUpdate();
	}

	public override void Replace(string keyIn, object replacement)
	{					
		// Only replacements whose key matches this element's replacementKey are handled; any other
		// key is ignored.
		if(String.Equals(replacementKey , keyIn))
		{
			//store the refetence to any original asset
			if(originalAsset == null)
			{
				// Captured only once, so repeated replacements still restore the first asset. If
				// the element had no asset, this stays null and is captured again on the next
				// replacement.
				originalAsset = textureAsset;
			}

			//first check to see if we are replacing a texture asset directly
			if(replacement.GetType() == typeof(MUITextureAsset))
			{
				SetImageTexture((MUITextureAsset)replacement);
			}
			else
			{
				//if not look for possible text replacements
				string resolvedStringSource = string.Empty;				
				// The types are compared exactly, so a subclass of a listed type does not match.
				if(replacement.GetType() == typeof(string))
				{
					resolvedStringSource = (string)replacement;
				}
				else if(replacement.GetType() == typeof(AssetManagerRef))
				{
					AssetManagerRef assetRef = (AssetManagerRef)replacement;
					resolvedStringSource = (string)assetRef;
				}
				
				MUITextureAsset newAsset = null;
				// For example, "mui_hide" leaves newAsset null, which leads to SetTexture(null,
				// ...) and clears the image in play mode.
				if(resolvedStringSource == "restoreMUIImage" || resolvedStringSource == "mui_show")
				{
					//if we are restoring or showing then use the original asset if there was one
					newAsset = originalAsset;
				}
				else if(resolvedStringSource == "clearMUIImage" || resolvedStringSource == "mui_hide")
				{
					//pass in null
				}
				else
				{
					//otherwise attempt to find an asset by the string
					newAsset = AssetManager.instance.GetAsset<MUITextureAsset>(resolvedStringSource);
				}

				//if an asset was found for the replacement then update otherwise clear the image
				if(newAsset != null)
				{
					SetImageTexture(newAsset);
				}
				else
				{
					// This goes through SetTexture, so outside play mode the current image is left
					// unchanged.
					SetTexture(null, default(Rect));
				}
			}
		}
	}

    public void ResizeToTexture()
    {
        // The element's own scale is reset to one before the sprite sizes itself to its texture.
        localScale = Vector2.one;
        
		if(sprite != null)
		{
			sprite.SetScale(GetWorldScale());
			sprite.ResizeToTexture();
		}
	}
}
