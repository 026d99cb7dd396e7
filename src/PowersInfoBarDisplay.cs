using UnityEngine;

/// <summary>
/// The energy bar that pays for powers. Energy is counted in cells: a match starts with
/// PowersValues.LevelStartEnergyLevel cells and, once StartPowerBar has run, one more cell fills
/// every PowersValues.TimeToRecoverEnergyCel seconds of game time. A power costs
/// PowersValues.GetPowerCost cells ("reinforce" and "reinforcements" alike). Whenever the whole
/// cells change, the in-match power buttons are told (IngamePowersFeed.CheckIfEnablePowerup). The
/// most recently awakened instance becomes StaticInstance.
/// </summary>
public class PowersInfoBarDisplay : MonoBehaviour
{
	public static PowersInfoBarDisplay StaticInstance;

	public UILabel chargesLabel;
	/// <summary>
	/// Shows the cost of the power being dragged or tapped.
	/// </summary>
	public UILabel costLabel;

	float _energy;
	bool _running;
	bool _matchWasInProgress;
	int _shownCharges = -1;

	void Awake()
	{
		StaticInstance = this;
	}

	/// <summary>
	/// A match that starts (GameController.gameInProgress turning true) refills the bar to the
	/// level-start energy; a match that ends stops it until StartPowerBar runs again.
	/// </summary>
	void Update()
	{
		bool inProgress = GameController.Instance.gameInProgress;
		if (inProgress != _matchWasInProgress)
		{
			_energy = PowersValues.LevelStartEnergyLevel;
			_running = _running && inProgress;
		}
		_matchWasInProgress = inProgress;

		if (_running && inProgress && PowersValues.TimeToRecoverEnergyCel > 0)
		{
			_energy += Time.deltaTime / PowersValues.TimeToRecoverEnergyCel;
		}
		ChargesChanged();
	}

	/// <summary>
	/// Lets the bar recover; it keeps the energy it has.
	/// </summary>
	public void StartPowerBar()
	{
		_running = true;
	}

	public bool CanUsePower(string power)
	{
		return Charges >= PowersValues.GetPowerCost(power);
	}

	public bool checkIfCanBuyThisAmount(int amount)
	{
		return Charges >= amount;
	}

	public void RemoveCharges(string power)
	{
		_energy -= PowersValues.GetPowerCost(power);
		ChargesChanged();
	}

	public void ShowCost(string power)
	{
		costLabel.text = PowersValues.GetPowerCost(power).ToString();
		costLabel.gameObject.SetActive(true);
	}

	public void HideCost()
	{
		costLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Whole cells filled.
	/// </summary>
	int Charges
	{
		get { return Mathf.FloorToInt(_energy); }
	}

	/// <summary>
	/// Shows the whole cells and lets the power buttons take the look of what they can afford.
	/// </summary>
	void ChargesChanged()
	{
		if (Charges == _shownCharges)
		{
			return;
		}
		_shownCharges = Charges;
		chargesLabel.text = Charges.ToString();
		IngamePowersFeed.StaticInstance.CheckIfEnablePowerup();
	}
}
