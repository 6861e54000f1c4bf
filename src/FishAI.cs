/*
 * Makes a UI object wander inside a RectTransform area by repeatedly choosing a random point and
 * tweening to it with DOTween. StartFishBehaviour initializes once and picks the first target.
 * Each finished move calls FindNewTarget again, so the loop runs until StopFishBehaviour or
 * OnDisable kills the sequence. While it moves, Update rescales the object from its local y
 * position.
 */
using DG.Tweening;
using UnityEngine;

public class FishAI : MonoBehaviour
{
    public float moveSpeed = 1f;
    private Vector3 targetPosition;
    public RectTransform movementArea;
    private bool _isInitialized;
    private bool _foundTarget;
    private bool _goingTowardsTarget;
    private Sequence _fishMovementSequence;
    private bool _isMoving;

    void Start()
    {
        if (_isInitialized) return;
        // Target distances are measured in world units, so speed is scaled by the world x scale.
        // The flag stops a second multiplication when StartFishBehaviour has already run this step
        // first.
        moveSpeed *= transform.lossyScale.x;
        _foundTarget = false;
        _isInitialized = true;
    }

    private void Update()
    {
        if (_isMoving && _goingTowardsTarget)
        {
            //Scale fish by y position
            var scaleFactor = (-0.0062f * transform.localPosition.y) + 0.507f;
            transform.localScale = Vector3.one * scaleFactor;
        }
    }

    void MoveTowardsTarget()
    {

        // The earlier sequence is killed first so that two tweens never drive the same transform
        // at once.
        if (_fishMovementSequence != null && _fishMovementSequence.IsActive())
            _fishMovementSequence.Kill();

        _fishMovementSequence = DOTween.Sequence();
        var distance = Vector2.Distance(transform.position, targetPosition);
        // Duration is distance over speed, giving a steady average pace: 300 units at speed 2 take
        // 150 seconds.
        var tweenDuration = distance / moveSpeed;

        // The current z is kept, so only x and y are tweened.
        var normalMovementTween = transform.DOMove(new Vector3(targetPosition.x, targetPosition.y, transform.position.z), tweenDuration);
        _fishMovementSequence.Append(normalMovementTween)
            .SetEase(Ease.InOutSine)
            .OnComplete(() =>
            {
                // Chaining the next target from OnComplete is what keeps the wandering loop going.
                FindNewTarget();
            });

        _goingTowardsTarget = true;
    }


    public void StartFishBehaviour()
    {
        if (!_isInitialized)
        {
            moveSpeed *= transform.lossyScale.x;
            _foundTarget = false;
            _isInitialized = true;
        }

        _isMoving = true;
        FindNewTarget();
    }

    public void StopFishBehaviour()
    {
        if (_fishMovementSequence != null && _fishMovementSequence.IsActive())
            _fishMovementSequence.Kill();

        _isMoving = false;
    }



    void RotateFish()
    {
        if(targetPosition.x - transform.position.x > 0 )
        {
            this.transform.localScale = new Vector3(-1, 1, 1);
            this.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            this.transform.localScale = new Vector3(1, 1, 1);

            this.transform.rotation = Quaternion.Euler(0, 0, 0);


        }
    }
 
    void FindNewTarget()
    {
        var attempts = 0;
        // Picks a uniform point in the area's rect, scaled to world size and centred on the area's
        // transform position, with z set to 0.
        targetPosition = new Vector3(movementArea.transform.position.x + UnityEngine.Random.Range(-0.5f, 0.5f) * movementArea.rect.width * movementArea.transform.lossyScale.x, movementArea.transform.position.y + UnityEngine.Random.Range(-0.5f, 0.5f) * movementArea.rect.height * movementArea.transform.lossyScale.y, 0);
        // Re-rolls while the target is closer than 150 times the area's x scale. After 11 re-rolls
        // the last roll is used even if it is still close.
        while (Vector2.Distance(transform.position, targetPosition) < 150 * movementArea.transform.lossyScale.x)
        {
            attempts++;
            targetPosition = new Vector3(movementArea.transform.position.x + UnityEngine.Random.Range(-0.5f, 0.5f) * movementArea.rect.width * movementArea.transform.lossyScale.x, movementArea.transform.position.y + UnityEngine.Random.Range(-0.5f, 0.5f) * movementArea.rect.height * movementArea.transform.lossyScale.y, 0);

            if (attempts <= 10) continue;
            break;
        }

        MoveTowardsTarget();
    }

    private void OnDisable()
    {
        if (_fishMovementSequence != null && _fishMovementSequence.IsActive())
        {
            _fishMovementSequence.Kill();
        }
    }
}
