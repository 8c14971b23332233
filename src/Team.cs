using UnityEngine;

/// <summary>
/// Keeps the user's players in a fixed array of five slots, created by the constructor. A removal
/// refills the gap with the last filled slot, so players stay packed at the front. Changes are
/// saved through God.gameStates.saveUser, except in CreateRandomTeam, which fills only slot 0.
/// </summary>
[System.Serializable]
public class Team
{
	public string name;
	public int teamLevel;
	public Player[] players;

	public Team ()
	{

		players = new Player[5];
	}	
	
	public Team CreateRandomTeam()
	{
		name = "MAIN";
		teamLevel = 1;
		players[0] = new Player().createBronzePlayer();
		players[0].createTextures();
		
		return this;
	}
	
	
	public bool addPlayer(Player player){
		
		// Fills the first empty slot; a full team returns false without saving.
		for(int x = 0; x <players.Length; x++){
			if(players[x]==null){
				players[x] = player;
				God.gameStates.saveUser();
				return true;
			}
		}
	
		return false;

	}
	
	public void deletePlayerByArrayPos(int arrayPos){
		// Slot 0 is never cleared here, yet the save below runs in every case.
		if(arrayPos!=0){
			if(players[arrayPos]!=null){
				players[arrayPos] = null;
				// Example: slots A,B,C,D,_ with arrayPos 1 become A,D,C,_,_. The last filled slot
				// moves into the gap; the others do not each shift down.
				for(int x = players.Length-1; x > arrayPos; x--){
					if(players[x]!=null){
						players[arrayPos] = players[x];
						players[x] = null;
						break;	
					}				
				}
			}
		}
		
		God.gameStates.saveUser();
	}
	
	
	public void deletePlayerByID(int playerID){
		for(int x = 0; x <players.Length; x++){
			if(players[x]!=null && players[x].playerID==playerID){
				players[x] = null;
				for(int y = players.Length-1; y > x; y--){
					if(players[y]!=null){
						players[x] = players[y];
						players[y] = null;
						break;	
					}				
				}
				// The player moved into the gap is checked in turn.
				x--;
			}
		}
		
		God.gameStates.saveUser();
	}
	
	public bool createPlayer(Player.playerRank rank = Player.playerRank.Bronze){
		for(int x = 0; x <players.Length; x++){
			if(players[x]==null){
				if(rank == Player.playerRank.Bronze){
					players[x] = new Player().createBronzePlayer();
				}if(rank == Player.playerRank.Silver){
					players[x] = new Player().createSilverPlayer();
				}if(rank == Player.playerRank.Gold){
					players[x] = new Player().createGoldPlayer();
				}
				
				
				God.gameStates.saveUser();
				return true;
			}
		}
		return false;
	}
	
	public int countPlayers(){
		int playersNum =0;
		for(int x = 0; x <players.Length; x++){
			if(players[x]!=null){
				playersNum ++;
			}
		}
		return playersNum;
	}

}
