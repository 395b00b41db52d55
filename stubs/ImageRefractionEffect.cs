// Stand-in for a camera image effect (a renderer's post effect): a behaviour that scripts switch on
// and off, nothing more.
using UnityEngine;

public class ImageRefractionEffect : MonoBehaviour { }
