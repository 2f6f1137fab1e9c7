/*
 * Tests that drive the game's menu and level scenes through the Engine and Cenas helpers and check
 * what the player sees and hears. xUnit builds a new Jogos for every test, so the field
 * initializer hands each test its own level. Each test then calls Engine.Frame, holds keys or lets
 * time pass, and asserts on scene objects, HUD labels, audio one-shots and the scene requested.
 * Parallel runs are turned off because the tests share global state: tag lookups, Camera.main,
 * RenderSettings and the static Waypoint.g_removeuWP flag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One short test for each thing the game does, through the scenes that play/ builds, then the rules
/// they rest on. Each test starts from a new scene 1 and sets its numbers before the first frame.
/// </summary>
public class Jogos {

	LevelManager level = Cenas.Jogo();
	/// <summary>
	/// These properties look the object up again on every read, so player follows whichever object
	/// carries the Player tag at that moment, either the man or the dog.
	/// </summary>
	Homem homem { get { return level.playerHomem.GetComponent<Homem>(); } }
	Cachorro cao { get { return level.playerCachorro.GetComponent<Cachorro>(); } }
	GameObject player { get { return GameObject.FindGameObjectWithTag("Player"); } }
	AudioSource audio { get { return Camera.main.GetComponent<AudioSource>(); } }
	/// <summary>
	/// FindGameObjectsWithTag counts only active objects, so destroyed or collected items and
	/// enemies drop out of the count.
	/// </summary>
	static int Qtd(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

	/// <summary>
	/// Holds every key together, lets the given seconds pass, then releases them all. With zero
	/// seconds this amounts to letting go of a key that Engine.Hold pressed earlier.
	/// </summary>
	static void Segurar(float segundos, params KeyCode[] teclas)
	{
		foreach (KeyCode t in teclas) Engine.Hold(t, true);
		Cenas.Rodar(segundos);
		foreach (KeyCode t in teclas) Engine.Hold(t, false);
		// This extra frame lets the game react to the release before the caller asserts, for
		// example hiding the timer or switching the animation back to idle.
		Engine.Frame();
	}

	//### INICIO FUNCIONALIDADES ###
	[Fact]
	public void MenuMostraEEscondeOsPaineis()
	{
		Menu menu = Cenas.Menu();
		Engine.Frame();
		// The first frame must run before this check, so that Menu has already hidden both panels.
		Assert.False(menu.objHelp.activeSelf || menu.objCreditos.activeSelf);
		menu.ClicouHelp();
		Assert.True(menu.objHelp.activeSelf && !menu.objCreditos.activeSelf);
		menu.ClicouCreditos();
		Assert.True(menu.objCreditos.activeSelf);
		menu.ClicouFechar();
		Assert.False(menu.objHelp.activeSelf || menu.objCreditos.activeSelf);
	}

	[Fact]
	public void MenuStartCarregaOJogoEExitSai()
	{
		Menu menu = Cenas.Menu();
		Engine.Frame();
		menu.ClicouStart();
		// Start requests scene 1, the same scene that Cenas.Jogo builds for the other tests.
		Assert.Equal(1, Engine.LevelRequested);
		menu.ClicouExit();
		Assert.True(Engine.QuitCalled);
	}

	[Fact]
	public void SetasAndamViramOModeloEAnimam()
	{
		// The man spawns in the air at (8,3,0). Holding Down for one second moves him to x 12 and
		// lets him settle at y 1.
		level.posHomemSpawn.transform.position = new Vector3(8, 3, 0);
		Engine.Frame();
		Animation anim = homem.modelo.GetComponent<Animation>();
		Engine.Hold(KeyCode.DownArrow, true);
		Cenas.Rodar(1);
		Assert.Equal("andando", anim.clip.name);
		Engine.Hold(KeyCode.DownArrow, false);
		Engine.Frame();
		Assert.Equal("parado", anim.clip.name);
		Assert.Equal(12, player.transform.position.x, 1);
		Assert.Equal(1, player.transform.position.y, 1);
		// Holding Down turns the model to 180 degrees. Up plus Left for 0.5 s then moves x by -2
		// and z by -2, the same rate on both axes, and the model ends at about 330 degrees.
		Assert.Equal(180, homem.modelo.transform.localEulerAngles.y, 1);
		Segurar(0.5f, KeyCode.UpArrow, KeyCode.LeftArrow);
		Assert.Equal(10, player.transform.position.x, 1);
		Assert.Equal(-2, player.transform.position.z, 1);
		Assert.Equal(330.1, homem.modelo.transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void SegurarEspacoNoItemColeta()
	{
		Engine.Frame();
		// 1.5 s of Down brings the man onto a food item. Collecting it raises the food label from
		// its starting 4 to 5 and leaves 5 of the 6 items.
		Segurar(1.5f, KeyCode.DownArrow);
		Segurar(2.2f, KeyCode.Space);
		Assert.Equal("5", level.labelComida.text);
		Assert.Equal(5, Qtd("Item"));
		Assert.Contains(audio.oneShots, s => s.name == "comida");
	}

	[Fact]
	public void TemporizadorEncheEnquantoSegura()
	{
		Engine.Frame();
		Segurar(1.5f, KeyCode.DownArrow);
		Engine.Hold(KeyCode.Space, true);
		Cenas.Rodar(1);
		Assert.True(Cenas.temporizador.activeInHierarchy);
		// After one second of holding, the ratio is 0.5, so the timer fills in two seconds. This
		// is why other tests hold Space for 2.2 s to collect and why 1.5 s falls short.
		Assert.Equal(0.5, Cenas.relogio.ratio, 1);
		Mesh mesh = Cenas.relogio.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(90, mesh.triangles.Length);
		Assert.Equal(0.5, mesh.vertices[2].y, 3);
		Assert.Equal(-0.5, mesh.vertices[87].y, 1);
		// The clock faces the camera: its forward vector points opposite to the camera's.
		Assert.True(Vector3.Distance(-Camera.main.transform.forward, Cenas.relogio.transform.forward) < 0.01f);
		Segurar(0, KeyCode.Space);
		Assert.False(Cenas.temporizador.activeInHierarchy);
	}

	[Fact]
	public void FogueiraAcendeComLenhaEQueimaAteApagar()
	{
		level.duracaoNoite = 3;
		level.qtdLenhaFogueiraNoite = 1;
		Engine.Frame();
		// Walking left 1.8 s reaches wood. Walking right 3.4 s then reaches the fire, which lights
		// because one piece of wood is carried.
		Segurar(1.8f, KeyCode.LeftArrow);
		Segurar(2.2f, KeyCode.Space);
		Assert.Equal("1", level.labelLenha.text);
		Segurar(3.4f, KeyCode.RightArrow);
		Segurar(2.2f, KeyCode.Space);
		Assert.True(Cenas.luzFogueira.activeSelf);
		Assert.Contains(audio.oneShots, s => s.name == "acender");
		// The night lasts 3 s, so three seconds later the wood count is back at 0 and the light is
		// off.
		Cenas.Rodar(3);
		Assert.Equal("0", level.labelLenha.text);
		Assert.False(Cenas.luzFogueira.activeSelf);
	}

	[Fact]
	public void DiaENoiteSeAlternam()
	{
		level.duracaoDia = 1;
		level.duracaoNoite = 1;
		level.tempoCriarInimigosNoite = 0.8f;
		Engine.Frame();
		// With a 1 s day, 1.1 s lands in the night, 0.1 s in. That is before the 0.8 s enemy spawn
		// time, so there are no enemies yet, and the dog sits at its spawn.
		Cenas.Rodar(1.1f);
		Assert.True(level.spriteLua.activeSelf && !level.spriteSol.activeSelf);
		Assert.Equal("musicaNoite", audio.clip.name);
		Assert.Equal("noite10", level.vetMeshes[6].renderer.materials[0].name);
		Assert.Equal(0, Qtd("Inimigo"));
		Assert.Equal(level.posCaoSpawn.transform.position, level.playerCachorro.transform.position);
		float luz = RenderSettings.ambientLight.r;
		level.playerHomem.transform.position = new Vector3(12, 1, 0);
		Cenas.Rodar(1);
		Assert.True(RenderSettings.ambientLight.r > luz);
		Assert.True(level.spriteSol.activeSelf);
		Assert.Equal("musicaDia", audio.clip.name);
		Assert.Equal("dia10", level.vetMeshes[6].renderer.materials[0].name);
		// When the next day starts, the ambient light is brighter, 2 enemies and 4 items exist,
		// and the man is back at his spawn even though he was moved away. The count is still 2
		// after 0.6 s more.
		Assert.Equal(2, Qtd("Inimigo"));
		Assert.Equal(4, Qtd("Item"));
		Assert.True(Vector3.Distance(level.posHomemSpawn.transform.position, level.playerHomem.transform.position) < 0.01f);
		Cenas.Rodar(0.6f);
		Assert.Equal(2, Qtd("Inimigo"));
	}

	[Fact]
	public void NaBaseOPlayerTrocaEACameraSegue()
	{
		level.duracaoDia = 1;
		level.duracaoNoite = 1;
		Engine.Frame();
		// 0.6 s of Up reaches the base. By day the player stays the man, but once the night starts
		// 0.5 s later the dog becomes the player.
		Segurar(0.6f, KeyCode.UpArrow);
		Assert.Same(level.playerHomem, player);
		Cenas.Rodar(0.5f);
		Assert.Same(level.playerCachorro, player);
		Assert.False(level.objCaoDormindo.activeSelf);
		Vector3 distancia = Camera.main.transform.position - player.transform.position;
		// The camera offset is compared through ToString, so both sides are checked at Vector3's
		// default string precision.
		Assert.Equal(Camera.main.GetComponent<CameraManager>().distancia.ToString(), distancia.ToString());
		Cenas.Rodar(1);
		Assert.Same(level.playerHomem, player);
		Assert.True(level.objCaoDormindo.activeSelf);
	}

	[Fact]
	public void ComidaAcabaEOPlayerFicaLento()
	{
		level.duracaoDia = 1;
		level.duracaoNoite = 1;
		level.qtdComidaDiaInteiro = 1;
		Engine.Frame();
		Assert.Equal("1", level.labelComida.text);
		Cenas.Rodar(2.1f);
		Assert.Equal("0", level.labelComida.text);
		float x = player.transform.position.x;
		Segurar(0.5f, KeyCode.DownArrow);
		// With the day's single food eaten, 0.5 s of walking moves the man by velocidadeMinima /
		// 2, so he walks at velocidadeMinima.
		Assert.Equal(x + homem.velocidadeMinima / 2, player.transform.position.x, 1);
	}

	[Fact]
	public void InimigoVePersegueEAtacaOHomem()
	{
		Engine.Frame();
		// Placed where the first enemy can reach him, the man is down to 2 life within 4 s. Five
		// seconds later scene 2 is requested.
		level.playerHomem.transform.position = new Vector3(-14, 1, -7);
		Cenas.Rodar(4);
		Assert.Equal(2, homem.GetVidaAtual);
		Cenas.Rodar(5);
		Assert.Equal(2, Engine.LevelRequested);
	}

	[Fact]
	public void ANoiteInimigosVemAoIgluEODestroem()
	{
		level.duracaoDia = 0.1f;
		level.tempoCriarInimigosNoite = 1;
		level.qtdVidaIglu = 2;
		Engine.Frame();
		// Enemies appear once per second after the 0.1 s day, so there are 2 by 2.5 s. With 2
		// life, the igloo falls within 30 s and scene 2 is requested.
		Cenas.Rodar(2.5f);
		Assert.Equal(2, Qtd("Inimigo"));
		Cenas.Rodar(30);
		Assert.Equal(2, Engine.LevelRequested);
	}

	[Fact]
	public void LatidoEFogueiraAcesaEspantamInimigos()
	{
		level.duracaoDia = 0.1f;
		level.tempoCriarInimigosNoite = 100;
		Engine.Frame();
		// The 0.1 s day is over by the time the player reaches the base, so the player is the dog
		// here. The enemy is placed close to the dog.
		Segurar(0.6f, KeyCode.UpArrow);
		Segurar(0.2f, KeyCode.DownArrow);
		int particulas = Qtd("PartDestroi");
		GameObject inimigo = (GameObject)Object.Instantiate(level.inimigoObj);
		inimigo.transform.position = new Vector3(8, 1, 0);
		Engine.Hold(KeyCode.Space, true);
		Cenas.Rodar(0.2f);
		Assert.True(cao.partLatido.gameObject.activeSelf);
		Assert.Single(audio.oneShots, s => s.name == "latido");
		// Unity's == reports a destroyed object as null. The bark destroys the enemy, plays
		// exactly one latido and adds one PartDestroi effect.
		Assert.True(inimigo == null);
		Assert.Equal(particulas + 1, Qtd("PartDestroi"));
		Segurar(0, KeyCode.Space);
		Assert.False(cao.partLatido.gameObject.activeSelf);
		level.DeixarItens(0, 1);
		// With one wood left and the fire lit, an enemy placed near the fire is gone within 0.1 s,
		// without any bark.
		level.Fogueira(true);
		inimigo = (GameObject)Object.Instantiate(level.inimigoObj);
		inimigo.transform.position = new Vector3(10, 1, 8);
		Cenas.Rodar(0.1f);
		Assert.True(inimigo == null);
	}

	[Fact]
	public void HudMostraTempoVidaComidaELenha()
	{
		level.duracaoDia = 20;
		level.qtdVidaIglu = 4;
		Engine.Frame();
		Cenas.Rodar(5);
		homem.TomarDano();
		level.DeixarItens(1, 2);
		Engine.Frame();
		// The time slider shows the part of the 20 s day still left: (20 - 5) / 20 = 0.75. After
		// one hit, the life slider reads 2/3.
		Assert.Equal(0.75, level.sliderTempo.value, 2);
		Assert.Equal(2 / 3f, level.sliderVida.value, 2);
		Assert.Equal("5", level.labelComida.text);
		Assert.Equal("2", level.labelLenha.text);
		Cenas.Rodar(16);
		// 21 s is past the 20 s day. Now the life slider follows the igloo: one hit out of 4 gives
		// 0.75.
		level.DanoIglu();
		Engine.Frame();
		Assert.Equal(0.75, level.sliderVida.value, 2);
	}

	[Fact]
	public void WaypointNoObstaculoSeRemove()
	{
		Engine.Frame();
		GameObject[] waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
		// Exactly one waypoint survives, at z -6, and the static flag records that another was
		// removed. The flag stays set for later tests in the same run.
		Assert.Equal(-6, Assert.Single(waypoints).transform.position.z);
		Assert.True(Waypoint.g_removeuWP);
	}
	//### FINAL FUNCIONALIDADES ###

	//### INICIO REGRAS ###
	[Fact]
	public void FogueiraSoAcendeComLenhaEApagaNoNovoDia()
	{
		level.duracaoDia = 10;
		level.duracaoNoite = 3;
		level.qtdLenhaFogueiraNoite = 1;
		Engine.Frame();
		Segurar(1.5f, KeyCode.RightArrow);
		Segurar(2.2f, KeyCode.Space);
		// Without wood, holding Space at the fire leaves it dark.
		Assert.False(Cenas.luzFogueira.activeSelf);
		level.DeixarItens(0, 5);
		Segurar(1, KeyCode.LeftArrow);
		// Stepping off the fire and back on starts a new attempt, now carrying 5 wood. The
		// assertion counts two acender one-shots over both attempts.
		Segurar(1, KeyCode.RightArrow);
		Segurar(3, KeyCode.Space);
		Assert.True(Cenas.luzFogueira.activeSelf);
		Assert.Equal(2, audio.oneShots.Count(s => s.name == "acender"));
		// About 13.9 s have passed in total, more than the 10 s day plus the 3 s night, so the new
		// day has put the fire out while wood remains.
		Cenas.Rodar(5.2f);
		Assert.False(Cenas.luzFogueira.activeSelf);
		Assert.NotEqual("0", level.labelLenha.text);
	}

	[Fact]
	public void ANoiteComLenhaSoViraCachorroComAFogueiraAcesa()
	{
		level.duracaoDia = 0.1f;
		Engine.Frame();
		level.DeixarItens(0, 1);
		Segurar(0.6f, KeyCode.UpArrow);
		// At night, carrying wood, the man stays the player at the base until the fire is lit. The
		// next frame then hands control to the dog.
		Assert.Same(level.playerHomem, player);
		level.Fogueira(true);
		Engine.Frame();
		Assert.Same(level.playerCachorro, player);
	}

	[Fact]
	public void SoltarAntesOuNaCapacidadeMaximaNaoColeta()
	{
		Engine.Frame();
		Segurar(1.5f, KeyCode.DownArrow);
		Segurar(1.5f, KeyCode.Space);
		Engine.Hold(KeyCode.Space, true);
		// The first 1.5 s hold did not collect. Holding again for 1.5 s still shows the timer,
		// since 3 s in total would have finished a 2 s fill, so each hold starts the timer over.
		Cenas.Rodar(1.5f);
		Assert.True(Cenas.temporizador.activeInHierarchy);
		Segurar(0, KeyCode.Space);
		Assert.Equal("4", level.labelComida.text);
		homem.capMaxItens = 0;
		// With capacity 0, even a full 2.2 s hold collects nothing, and all 6 items stay.
		Segurar(2.2f, KeyCode.Space);
		Assert.Equal("4", level.labelComida.text);
		Assert.Equal(6, Qtd("Item"));
	}

	[Fact]
	public void ItensDiminuemACadaDiaAteOMinimo()
	{
		level.duracaoDia = 0.5f;
		level.duracaoNoite = 0.5f;
		Engine.Frame();
		Cenas.Rodar(0.1f);
		// With a 1 s day-night cycle, the item count goes 6, 4, 2 and then stays at 2: two fewer
		// each day, down to a minimum of 2.
		foreach (int qtd in new[] { 6, 4, 2, 2 })
		{
			Assert.Equal(qtd, Qtd("Item"));
			Cenas.Rodar(1);
		}
	}

	[Fact]
	public void MenosPontosDeLenhaQueDeComida()
	{
		level.qtdItensInstanciar = 4;
		// Moving a child to another parent changes the collection being looped over, so the loop
		// moves only the first wood spawn point and stops.
		foreach (Transform ponto in level.ptSpawnLenha.transform)
		{
			ponto.parent = level.ptSpawnComida.transform;
			break;
		}
		Engine.Frame();
		Assert.Equal(4, Qtd("Item"));
	}

	[Fact]
	public void InimigoCaiEsperaEPatrulha()
	{
		Engine.Frame();
		GameObject inimigo = GameObject.FindGameObjectsWithTag("Inimigo")[0];
		Cenas.Rodar(1);
		// After one second, the first enemy is below y 1 and still at z -14.
		Assert.True(inimigo.transform.position.y < 1);
		Assert.Equal(-14, inimigo.transform.position.z);
		float perto = GameObject.FindGameObjectsWithTag("PontoPatrulha").Min(p => Vector3.Distance(p.transform.position, inimigo.transform.position));
		Cenas.Rodar(2);
		// Two seconds later it is nearer to a patrol point. Standing on it costs the man one life
		// within 0.1 s.
		Assert.True(GameObject.FindGameObjectsWithTag("PontoPatrulha").Min(p => Vector3.Distance(p.transform.position, inimigo.transform.position)) < perto);
		level.playerHomem.transform.position = inimigo.transform.position;
		Cenas.Rodar(0.1f);
		Assert.Equal(2, homem.GetVidaAtual);
		level.playerHomem.transform.position = new Vector3(8, 1, 0);
		Cenas.Rodar(3.5f);
		Vector3 parado = inimigo.transform.position;
		Cenas.Rodar(0.5f);
		// Once the man is far away, the enemy moves again within 4 s.
		Assert.NotEqual(parado, inimigo.transform.position);
	}

	[Theory]
	[InlineData(-4, false)]
	[InlineData(-20, false)]
	[InlineData(-7, true)]
	public void InimigoLongeAtrasOuSemVisaoNaoPersegue(float z, bool parede)
	{
		Engine.Frame();
		level.playerHomem.transform.position = new Vector3(-14, 1, z);
		if (parede)
		{
			GameObject.FindGameObjectWithTag("Obstaculo").transform.position = new Vector3(-14, 1, -10.5f);
		}
		Cenas.Rodar(1);
		Assert.Equal(-14, GameObject.FindGameObjectsWithTag("Inimigo")[0].transform.position.z);
	}
	//### FINAL REGRAS ###
}
