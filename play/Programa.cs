using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Start program: plays the engine's part, loading the scenes and passing the typed keys on, and
/// prints a line of what the screen would show after each command.
/// </summary>
public static class Programa {

	public static void Main()
	{
		Menu menu = Cenas.Menu();
		LevelManager level = null;
		Engine.Frame();
		Console.WriteLine(Tela(menu, level));
		
		// Menu buttons, accepted only before scene 1 is loaded.
		Dictionary<string, Action> botoes = new Dictionary<string, Action> {
			{ "start", menu.ClicouStart }, { "help", menu.ClicouHelp }, { "credits", menu.ClicouCreditos },
			{ "close", menu.ClicouFechar }, { "exit", menu.ClicouExit } };
		string linha;
		while ((linha = Console.ReadLine()) != null)
		{
			string[] partes = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (partes.Length == 0)
			{
				continue;
			}
			
			string[] teclas = partes[0].Split('+');
			float segundos = 0;
			if (level == null && partes.Length == 1 && botoes.ContainsKey(partes[0]))
			{
				botoes[partes[0]]();
			}
			else if (level != null && partes.Length == 2 && float.TryParse(partes[1], NumberStyles.Float, CultureInfo.InvariantCulture, out segundos)
				&& (partes[0] == "wait" || teclas.All(t => Enum.GetNames(typeof(KeyCode)).Contains(t))))
			{
				// For wait, teclas holds only wait, which this filter drops, so no key is held.
				foreach (string t in teclas.Where(t => t != "wait"))
				{
					Engine.Hold(Enum.Parse<KeyCode>(t), true);
				}
				Cenas.Rodar(segundos);
				foreach (string t in teclas.Where(t => t != "wait"))
				{
					Engine.Hold(Enum.Parse<KeyCode>(t), false);
				}
				// Rodar rounds Time.deltaTime to one frame, so after a release one frame runs and
				// the line shows it; wait runs none.
				Cenas.Rodar(partes[0] == "wait" ? 0 : Time.deltaTime);
			}
			else
			{
				Console.WriteLine("unknown command or key: " + linha.Trim());
				continue;
			}
			
			// A start click requests level 1; the scene is built here and given one frame before
			// the line is printed.
			if (Engine.LevelRequested == 1)
			{
				level = Cenas.Jogo();
				Engine.Frame();
			}
			if (Engine.LevelRequested == 2)
			{
				Console.WriteLine("game over");
				return;
			}
			if (Engine.QuitCalled)
			{
				Console.WriteLine("quit");
				return;
			}
			Console.WriteLine(Tela(menu, level));
		}
	}
	
	//Uma linha do que a tela mostra, lida da cena
	static string Tela(Menu menu, LevelManager level)
	{
		if (level == null)
		{
			return string.Format("menu | help {0} | credits {1}", menu.objHelp.activeSelf ? "shown" : "hidden", menu.objCreditos.activeSelf ? "shown" : "hidden");
		}
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		AudioSource audio = Camera.main.GetComponent<AudioSource>();
		// A null materials array is shown as -.
		Material[] materiais = level.vetMeshes[0].renderer.materials;
		string tela = string.Format(CultureInfo.InvariantCulture,
			"{0} | music {1} | light {2:0.00} | materials {3} | time {4:0.00} | health {5:0.00} | food {6} | wood {7} | {8} at {9} | fire {10} | enemies {11} | items {12}",
			level.spriteSol.activeSelf ? "sun" : "moon", audio.clip.name, RenderSettings.ambientLight.r, materiais == null ? "-" : materiais[0].name,
			level.sliderTempo.value, level.sliderVida.value, level.labelComida.text, level.labelLenha.text,
			player.name, player.transform.position, Cenas.luzFogueira.activeSelf ? "lit" : "out",
			GameObject.FindGameObjectsWithTag("Inimigo").Length, GameObject.FindGameObjectsWithTag("Item").Length);
		if (Cenas.temporizador.activeInHierarchy)
		{
			tela += string.Format(CultureInfo.InvariantCulture, " | timer {0:0.00}", Cenas.relogio.ratio);
		}
		if (audio.oneShots.Count > 0)
		{
			tela += " | sounds " + string.Join(",", audio.oneShots.Select(s => s.name));
			// Cleared so each line lists only the sounds played since the previous line.
			audio.oneShots.Clear();
		}
		return tela;
	}
}
