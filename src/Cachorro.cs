using UnityEngine;

/// <summary>
/// Night player: holding the action button barks, which drives off the enemies inside its view area.
/// </summary>
public class Cachorro : Player {

	public ParticleSystem partLatido;
	public bool estaAtacando;
	public bool GetAtacando
	{ get{ return estaAtacando;}}
	
	//### INICIO FUNÇÕES PERSONALIZADA FILE ###
	protected override void AcaoPress()
	{
		base.AcaoPress();
		
		//Toca o latido só quando começa
		if (!estaAtacando)
		{
			estaAtacando = true;
			partLatido.gameObject.SetActive(true);
			_levelMain.TocarSom(vetAudio[0],1f,false);
		}
	}
	
	protected override void AcaoUp()
	{
		base.AcaoUp();
		
		estaAtacando = false;
		partLatido.gameObject.SetActive(false);
	}
	//### FINAL FUNÇÕES PERSONALIZADA FILE ###
}
