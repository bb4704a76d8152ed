/*
 * Eases the camera's depth-of-field focus each frame toward what a ray hits, cast from the screen
 * centre or, in mouseMode, from the mouse. FindTarget supplies the point, Update moves the
 * profile's focus distance toward that range, and OnDestroy restores the distance read at Start.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class DofFocus : MonoBehaviour
{
    PostProcessingProfile post;
    [SerializeField] bool mouseMode;
    [SerializeField] float focusSpeed = 2;

    float defaultDistance;

    void Start()
    {
        post = GetComponent<PostProcessingBehaviour>().profile;
        defaultDistance = post.depthOfField.settings.focusDistance;
    }

    void Update()
    {
        Vector3 targetPosition = FindTarget();

        float distanceToTarget = Vector3.Distance(transform.position, targetPosition);
        DepthOfFieldModel.Settings settings = post.depthOfField.settings;

        // Each frame closes a Time.deltaTime * focusSpeed share of the gap, so at 60 fps with
        // speed 2 that is about 3.3% per frame and the focus glides rather than jumps.
        if(distanceToTarget >= 0.01)
            settings.focusDistance = Mathf.Lerp(settings.focusDistance, distanceToTarget, Time.deltaTime * focusSpeed);

        // A missed ray returns the camera's own position, which gives distance 0, so the focus
        // drifts out toward 50.
        if(distanceToTarget < 0.01)
            settings.focusDistance = Mathf.Lerp(settings.focusDistance, 50, Time.deltaTime * focusSpeed);

        post.depthOfField.settings = settings;
    }

    private Vector3 FindTarget()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2f, Screen.height / 2f));

        if (mouseMode)
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        int layerMask = 1 << 2;
        // Invert the mask so rays hit everything except layer 2.
        layerMask = ~layerMask;

        if (Physics.Raycast(ray, out hit, 10000f, layerMask))
        {
            return hit.point;
        }
        else
        {
            return transform.position;
        }
    }

    private void OnDestroy()
    {
        DepthOfFieldModel.Settings settings = post.depthOfField.settings;
        settings.focusDistance = defaultDistance;
        post.depthOfField.settings = settings;
    }
}
