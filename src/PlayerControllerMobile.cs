/*
 * Feeds a vp_FPInput player from an externally set movementVector and from keyboard and mouse.
 * Movement uses movementVector, or the raw axes when it is zero. F and Fire1 hold interact and
 * attack, and Fire2 toggles zoom.
 */
using UnityEngine;


public class PlayerControllerMobile : vp_FPInput
{

    private bool _zoomed = false;
    private Vector2 _movementVector = new Vector2(0, 0);
	
	public Vector2 movementVector
	{
		get
		{
			return _movementVector;
		}
		set
		{
			_movementVector = value;
		}
	}
	
    protected override void InputMove()
    {
		
        // Only the external vector sets the tutorial flag; keyboard movement does not.
        if (movementVector != Vector2.zero && !TutorialFOG.hasMoved)
        {
            TutorialFOG.hasMoved = true;
			
        }

        // movement input
        Player.InputMoveVector.Set.Invoke(movementVector);
	

        // When the external vector is zero, the zero sent above is replaced in the same call, so
        // keyboard input applies only while no external vector is set.
        if (movementVector == Vector2.zero) Player.InputMoveVector.Set.Invoke(new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")));
      
    }

    protected override void InputInteract()
    {
        if(Input.GetKey(KeyCode.F)){
            Player.Interact.TryStart();
        }else{
            Player.Interact.TryStop();
        }
    }

    protected override void InputAttack()
    {
        if(Input.GetButton("Fire1")){
            Player.Attack.TryStart();
        }else{
            Player.Attack.TryStop();
        }
    }
	
	
/// <summary>
/// Each assignment calls Zoom TryStart or TryStop to match the new value.
/// </summary>
private bool zoomed
	{
		get
		{
			return _zoomed;
		} 
		set
		{
			_zoomed = value;
			if (_zoomed)
			{
				Player.Zoom.TryStart();
			}
			else
			{
				
				Player.Zoom.TryStop();
			}
		}
	}
	
	protected override void InputZoom()
	{

		// GetButtonDown is true only on the press frame, so holding Fire2 toggles once.
		if (Input.GetButtonDown("Fire2"))
			zoomed = !zoomed;
	}
}
