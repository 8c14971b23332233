using System.Collections.Generic;

/// <summary>
/// Caches profiles by FacebookID. Adding an id already present keeps the first profile, and looking
/// up an unknown key returns null instead of throwing.
/// </summary>
public class UserCache
{

    Dictionary<string,ProfileData> cacheUsuarios;

    public UserCache()
    {
		cacheUsuarios = new Dictionary<string, ProfileData>();
    }

    public void addUsuario(ProfileData usuario)
    {
		if(!cacheUsuarios.ContainsKey(usuario.FacebookID))
        	cacheUsuarios.Add(usuario.FacebookID, usuario);
    }

    public bool has(string name)
    {
        return cacheUsuarios.ContainsKey(name);
    }

    public ProfileData getUsuario(string name)
    {
        if (cacheUsuarios.ContainsKey(name))
            return cacheUsuarios[name];
        return null;
    }
}
