using UnityEngine;

//Assign this script to objects that will have their UVs animated
public class AnimatedUVs : MonoBehaviour {
public int materialIndex;//This material to be animated
public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );//The speed in the X and Y axis to animate each update
public string textureName = "_MainTex";//The name of the texture we wish to animate, will default to standard


Vector2 uvOffset = Vector2.zero;

void Start ()
	{
			// The first step comes after one second, then one every 0.3 seconds.
			InvokeRepeating( "UVSlider" , 1 , 0.3f ) ;
	}


void UVSlider () {
		
        // The step is scaled by the 0.3 s interval, so the rate is per second: a rate of (1, 0)
        // moves the offset 0.3 a call, 1 a second.
        uvOffset += ( uvAnimationRate * 0.3f );
        if (renderer.enabled){
			renderer.materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
		}
    }			
}
